/*
 * Build-wide settings live here as constants and static fields: ad-network selectors, per-platform
 * keys and identifiers, house-ad links, and the catalogue of in-app purchases. Each purchase entry
 * pairs store product IDs for Android, iOS, Windows Phone and Amazon with a display label and an
 * OnBought callback. Every callback logs an analytics event tagged with MenuShop.InAppFrom, adds
 * its reward to the spendable totals in GameData, copies those totals into PlayerData and then
 * calls PlayerData.SaveAll. Fields declared const are baked into callers when built, while the
 * static ones can be reassigned while the game runs.
 */
using UnityEngine;

public class AVAppConstants
{
  /// <summary>
  /// Selector values for the ad network; iOSAddNetwork below holds one of them, so any new network
  /// needs its own distinct number here.
  /// </summary>
  public const int
    ADMOB = 0,
    MO_PUB = 1;
  
  public const string
	AppPHPBackendURL = "https://bb.studio-one.example/api",
    FacebookAppID = "YOUR_FACEBOOK_APP_ID",
    FacebookPageId = "";

  /// <summary>
  /// Static rather than const, so other code may change it at runtime and every later reader sees
  /// the new value.
  /// </summary>
  public static int PreferredPicSize = 64;
  /// <summary>
  /// Together with AdColonyCoinDoubler (0) and AdColonyEndOfLevel (1), these take the values 0 to
  /// 4, one per entry of each five-element zone array below.
  /// </summary>
  public const int 
    AdColonyMainMenuGem = 2,
    AdColonyMysteryCard = 3,
    AdColonyRewardDoubler = 4;

  	public const string appReferralName = "3D Run 2017";

    /// <summary>
    /// Five Android zone strings; the last entry is the same string as the last iOS entry. Adding
    /// or reordering entries here should be mirrored in the iOS array so both stay the same length
    /// and order.
    /// </summary>
    public static string[] AndroidAdColonyZones = new string[]{
    	"YOUR_ANDROID_ADCOLONY_ZONE_1",
    	"YOUR_ANDROID_ADCOLONY_ZONE_2",
    	"YOUR_ANDROID_ADCOLONY_ZONE_3",
    	"YOUR_ANDROID_ADCOLONY_ZONE_4",
    	"YOUR_SHARED_ADCOLONY_ZONE"
	};
	
  /// <summary>
  /// Same length and order as the Android array, so a single index picks the matching zone on
  /// either platform.
  /// </summary>
  public static string[] iOSAdColonyZones = new string[]{
		"YOUR_IOS_ADCOLONY_ZONE_1",
		"YOUR_IOS_ADCOLONY_ZONE_2",
		"YOUR_IOS_ADCOLONY_ZONE_3",
		"YOUR_IOS_ADCOLONY_ZONE_4",
		"YOUR_SHARED_ADCOLONY_ZONE"
	};

	/// <summary>
	/// These two are static ints, not const, so unlike the values at the top of the group they can
	/// be reassigned at runtime.
	/// </summary>
	public static int AdColonyCoinDoubler = 0;
	public static int AdColonyEndOfLevel = 1;

  /* IOS SETTINGS */
  public const string iOSAppId = "YOUR_IOS_APP_ID";
  public const string iOSHeyZapKey = "YOUR_IOS_HEYZAP_KEY";
  public const string iOSAdMobKey = "YOUR_IOS_ADMOB_BANNER_UNIT_ID";
  public const string iOSAdMobInterstitialKey = "YOUR_IOS_ADMOB_INTERSTITIAL_UNIT_ID";
  public const string iOSHouseAdLink = "http://ads.studio-two.example/ad/12.json/true";
  public const string iOSGoogleAnalyticsId = "YOUR_IOS_GOOGLE_ANALYTICS_ID";
  /// <summary>
  /// Must be one of the selector values declared at the top of the class; here it is 0.
  /// </summary>
  public const int iOSAddNetwork = ADMOB;
  public const string IOSPackageName = "com.beltator.sausagerun";

  public const string iOSAdColonyAppKey = "YOUR_IOS_ADCOLONY_APP_KEY";
  public const string iOSUnityAdsKey = "YOUR_IOS_UNITY_ADS_KEY";
  /// <summary>
  /// Static, not const, so this link can be replaced at runtime.
  /// </summary>
  public static string BITLY_LINK = "http://studio-one.example/a/redirect/Bike_Blast";
  
  /* ANDROID SETTINGS */
  public const string AndroidPackageName = "com.beltator.sausagerun";
  public const string AndroidHeyZapAppKey = "YOUR_ANDROID_HEYZAP_KEY";
  /// <summary>
  /// The package name written with slashes in place of dots and a trailing slash, the form used for
  /// path-style lookups.
  /// </summary>
  public const string AndroidPackageId = "com/beltator/sausagerun/";
  public const string AndroidAdMobKey = "YOUR_ANDROID_ADMOB_BANNER_UNIT_ID";
  public const string AndroidAdMobInterstitialKey = "YOUR_ANDROID_ADMOB_INTERSTITIAL_UNIT_ID";
    /// <summary>
    /// A second Android interstitial unit, alongside the one above.
    /// </summary>
    public const string AndroidAdMobInterstitialKey2 = "YOUR_ANDROID_ADMOB_INTERSTITIAL_UNIT_ID_2";
  public const string AndroidHouseAdLink = "http://ads.studio-two.example/ad/18.json/true";
	public const string AndroidGoogleAnalyticsId = "YOUR_ANDROID_GOOGLE_ANALYTICS_ID";

  public const string AndroidAdColonyAppKey = "YOUR_ANDROID_ADCOLONY_APP_KEY";
  public const string AndroidUnityAdsKey = "YOUR_ANDROID_UNITY_ADS_KEY";
  /// <summary>
  /// Static, so it can be overwritten at runtime, unlike the const Android keys above it.
  /// </summary>
  public static string AndroidGooglePlayId = "YOUR_GOOGLE_PLAY_GAMES_APP_ID";

  /* AMAZON SETTINGS */
  public const string AmazonAdMobKey = "YOUR_AMAZON_ADMOB_BANNER_UNIT_ID";
  public const string AmazonAdMobInterstitialKey = "YOUR_AMAZON_ADMOB_INTERSTITIAL_UNIT_ID";
  public const string AmazonHouseAdLink = "http://studio-one.example/a/ad/22";
  public const string AmazonGoogleAnalyticsId = "YOUR_AMAZON_GOOGLE_ANALYTICS_ID";
  public const string AmazonPackageName = "com.torriro.bmxblastamazon";
  public const string WindowsHouseAdLink = "http://studio-one.example/a/ad/48";

  /* WP8 SETTINGS */
  public const string WP8HouseAdLink = "http://studio-one.example/a/ad/48";
  public const string WP8StoreLink = "https://www.microsoft.com/store/apps/YOUR_STORE_APP_ID";
  public const string WP8AdUnitKey = "YOUR_WP8_AD_UNIT_ID";
  public const string WP8AdAppId = "YOUR_WP8_AD_APP_ID";
  public const string WP8AdMobInterstitialKey = "YOUR_WP8_ADMOB_INTERSTITIAL_UNIT_ID";

  public const string WebAdLink = "http://studio-one.example/a/ad/31";
  /// <summary>
  /// Because it is const, every check on it is settled at build time; switching to the Amazon store
  /// needs a rebuild, not a runtime change.
  /// </summary>
  public const bool CompileForAmazonAppStore = false;


  /// <summary>
  /// Google Play licence public key for Android purchase checks.
  /// </summary>
  public const string AndroidIapEncodedKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
  
  
	/// <summary>
	/// Purchase catalogue. Each entry maps one product to its ID in each store, a label for the
	/// shop, and the reward callback. All entries are consumable, so each can be bought again and
	/// the callback runs once per purchase.
	/// </summary>
	public static AVInAppID[] InAppPurchases = new AVInAppID[]
	{
	    new AVInAppID()
	    {
	        Name = "Pouch Of Gems",
	            AndroidID = "sausagerungems1",
	            iOSID = "sausagerungems1",
	            WindowsPhoneID = "bikeblastgems1",
	            AmazonID = "bikeblastgems1",
	            Display = "25 Gems",
	            isConsumable = true,
	            OnBought = () =>
	        {
							// Logged before the reward is granted; the third argument records
							// which screen opened the shop.
							GoogleAnalytics.Instance.LogEvent("IAP", "Handful Of Gems", MenuShop.InAppFrom, 1);

	            // The GameData total must be raised before it is copied to PlayerData; with the
	            // steps swapped, the old total would be saved. For example, 10 gems becomes 35,
	            // and 35 is then stored and saved.
	            GameData.GemsToSpend += 25;
	            PlayerData.Gems = GameData.GemsToSpend;
	            // Persists the updated total; without it the gems would only last for the current
	            // session.
	            PlayerData.SaveAll();
	        }
		},
	   	new AVInAppID()
	    {
	        Name = "Bag Of Gems",
	            AndroidID = "sausagerungems2",
	            iOSID = "sausagerungems2",
	            WindowsPhoneID = "bikeblastgems2",
	            AmazonID = "bikeblastgems2",
	            Display = "110 Gems",
	            isConsumable = true,
	            OnBought = () =>
	        {
							GoogleAnalytics.Instance.LogEvent("IAP", "Pouch Of Gems", MenuShop.InAppFrom, 1);

	            // Same sequence with 110 gems: 35 becomes 145 before being copied and saved.
	            GameData.GemsToSpend += 110;
	            PlayerData.Gems = GameData.GemsToSpend;
	            PlayerData.SaveAll();
	        }
	    },
	   	new AVInAppID()
	    {
	        Name = "Crate Of Gems",
	            AndroidID = "sausagerungems3",
	            iOSID = "sausagerungems3",
	            WindowsPhoneID = "bikeblastgems3",
	            AmazonID = "bikeblastgems3",
	            Display = "300 Gems",
	            isConsumable = true,
	            OnBought = () =>
	        {
							GoogleAnalytics.Instance.LogEvent("IAP", "Crate Of Gems", MenuShop.InAppFrom, 1);

	            // Adds 300 gems, then syncs and saves as above.
	            GameData.GemsToSpend += 300;
	            PlayerData.Gems = GameData.GemsToSpend;
	            PlayerData.SaveAll();
	        }
	    },
	   	new AVInAppID()
	    {
	        Name = "Safe Of Gems",
	            AndroidID = "sausagerungems4",
	            iOSID = "sausagerungems4",
	            WindowsPhoneID = "bikeblastgems4",
	            AmazonID = "bikeblastgems4",
	            Display = "700 Gems",
	            isConsumable = true,
	            OnBought = () =>
	        {
							GoogleAnalytics.Instance.LogEvent("IAP", "Safe Of Gems", MenuShop.InAppFrom, 1);

	            // Adds 700 gems, the largest gem pack.
	            GameData.GemsToSpend += 700;
	            PlayerData.Gems = GameData.GemsToSpend;
	            PlayerData.SaveAll();
	        }
	    },
	    new AVInAppID()
	    {
	        Name = "Handful Of Coins",
	            AndroidID = "sausageruncoins1",
	            iOSID = "sausageruncoins1",
	            WindowsPhoneID = "bikeblastcoins1",
	            AmazonID = "bikeblastcoins1",
	            Display = "7,000 Coins",
	            isConsumable = true,
	            OnBought = () => {
					GoogleAnalytics.Instance.LogEvent("IAP", "Handful Of Coins", MenuShop.InAppFrom, 1);

	                // Coin packs follow the gem pattern on CoinsToSpend and PlayerData.Coins; for
	                // example, 500 coins becomes 7,500.
	                GameData.CoinsToSpend += 7000;
	                PlayerData.Coins = GameData.CoinsToSpend;
	                PlayerData.SaveAll();
	            }
	    },
	    new AVInAppID()
	    {
	        Name = "Pouch Of Coins",
	            AndroidID = "sausageruncoins2",
	            iOSID = "sausageruncoins2",
	            WindowsPhoneID = "bikeblastcoins2",
	            AmazonID = "bikeblastcoins2",
				Display = "40,000 Coins",
	            isConsumable = true,
	            OnBought = () =>
	        {
							GoogleAnalytics.Instance.LogEvent("IAP", "Pouch Of Coins", MenuShop.InAppFrom, 1);

	            // Adds 40,000 coins, then copies the new total into PlayerData.
	            GameData.CoinsToSpend += 40000;
	            PlayerData.Coins = GameData.CoinsToSpend;
	            PlayerData.SaveAll();
	        }
	    },
	    new AVInAppID()
	    {
	        Name = "Bag Of Coins",
	            AndroidID = "sausageruncoins3",
	            iOSID = "sausageruncoins3",
	            WindowsPhoneID = "bikeblastcoins3",
	            AmazonID = "bikeblastcoins3",
	            Display = "180,000 Coins",
	            isConsumable = true,
	            OnBought = () => {
					GoogleAnalytics.Instance.LogEvent("IAP", "Backpack Of Coins", MenuShop.InAppFrom, 1);

	                // Adds 180,000 coins.
	                GameData.CoinsToSpend += 180000;
	                PlayerData.Coins = GameData.CoinsToSpend;
	                PlayerData.SaveAll();
	            }
	    },
	    new AVInAppID()
	    {
	        Name = "Crate Of Coins",
	            AndroidID = "sausageruncoins4",
	            iOSID = "sausageruncoins4",
	            WindowsPhoneID = "bikeblastcoins4",
	            AmazonID = "bikeblastcoins4",
	            Display = "495,000 Coins",
	            isConsumable = true,
	            OnBought = () => {
					GoogleAnalytics.Instance.LogEvent("IAP", "Crate Of Coins", MenuShop.InAppFrom, 1);

	                // Adds 495,000 coins.
	                GameData.CoinsToSpend += 495000;
	                PlayerData.Coins = GameData.CoinsToSpend;
	                PlayerData.SaveAll();
	            }
	    },
	    new AVInAppID()
	    {
	        Name = "Safe Of Coins",
	            AndroidID = "sausageruncoins5",
	            iOSID = "sausageruncoins5",
	            WindowsPhoneID = "bikeblastcoins5",
	            AmazonID = "bikeblastcoins5",
	            Display = "1,100,000 Coins",
	            isConsumable = true,
	            OnBought = () => {
					GoogleAnalytics.Instance.LogEvent("IAP", "Safe Of Coins", MenuShop.InAppFrom, 1);

	                // Adds 1,100,000 coins, the largest coin pack.
	                GameData.CoinsToSpend += 1100000;
	                PlayerData.Coins = GameData.CoinsToSpend;
	                PlayerData.SaveAll();
	            }
	    },
	    new AVInAppID()
	    {
	        Name = "Resource Pack",
	            AndroidID = "resourcepack",
	            iOSID = "resourcepack",
	            WindowsPhoneID = "resourcepack",
	            AmazonID = "resourcepack",
	            Display = "Resource Pack",
	            isConsumable = true,
	            OnBought = () => {
					GoogleAnalytics.Instance.LogEvent("IAP", "Resource Pack", MenuShop.InAppFrom, 1);

	                // The amounts come from MenuDaredevilPopup's static reward values as they
	                // stand when the callback runs, not from anything fixed in this entry. The
	                // helicopter reward is added to SuperBoostQuantity.
	                GameData.CoinsToSpend += MenuDaredevilPopup.CoinReward;
	                GameData.GemsToSpend += MenuDaredevilPopup.GemReward;
	                GameData.HelmetQuantity += MenuDaredevilPopup.HelmetReward;
	                GameData.DeathRocketQuantity += MenuDaredevilPopup.RocketReward;
	                GameData.SuperBoostQuantity += MenuDaredevilPopup.HelicopterReward;
	                // All five totals are copied into PlayerData first, so that a single SaveAll
	                // stores them together.
	                PlayerData.Coins = GameData.CoinsToSpend;
	                PlayerData.Gems = GameData.GemsToSpend;
	                PlayerData.Helmet = GameData.HelmetQuantity;
	                PlayerData.DeathRocket = GameData.DeathRocketQuantity;
	                PlayerData.SuperBoost = GameData.SuperBoostQuantity;
	                PlayerData.SaveAll();
	            }
	    },
	    new AVInAppID()
	    {
	        Name = "Santa Pack",
	            AndroidID = "santapack",
	            iOSID = "santapack",
	            WindowsPhoneID = "santapack",
	            AmazonID = "santapack",
	            Display = "Santa Pack",
	            isConsumable = true,
	            OnBought = () => {
					GoogleAnalytics.Instance.LogEvent("IAP", "Santa Pack", MenuShop.InAppFrom, 1);

	                // Same flow as the resource pack, but it reads its reward amounts from
	                // MenuSantaPopup instead.
	                GameData.CoinsToSpend += MenuSantaPopup.CoinReward;
	                GameData.GemsToSpend += MenuSantaPopup.GemReward;
	                GameData.HelmetQuantity += MenuSantaPopup.HelmetReward;
	                GameData.DeathRocketQuantity += MenuSantaPopup.RocketReward;
	                GameData.SuperBoostQuantity += MenuSantaPopup.HelicopterReward;
	                // All totals are synced before the one save, as in the resource pack.
	                PlayerData.Coins = GameData.CoinsToSpend;
	                PlayerData.Gems = GameData.GemsToSpend;
	                PlayerData.Helmet = GameData.HelmetQuantity;
	                PlayerData.DeathRocket = GameData.DeathRocketQuantity;
	                PlayerData.SuperBoost = GameData.SuperBoostQuantity;
	                PlayerData.SaveAll();
	            }
	    }
	};
}
