/*
 * Runs the end-of-run results screen. Show rebuilds the player's character and bike model and
 * picks which sign-in panels and reward-video buttons appear. It then slides the panels in, and
 * the first time in a run it counts score, distance and coins up from zero one frame at a time.
 * Button handlers share the m_Animating flag, so a slide-out started by one click blocks the
 * others until its finish action has run. ProcessAds paces interstitial and house ads by run count
 * and elapsed time. VideoShown applies rewards from finished videos to the shared GameData and
 * PlayerData coin totals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using System.Collections;

public class MenuDeath : IMenu
{
	private const float ScrollSpacing = 0.175f;
	private const float WeeklyScrollSpacing = 0.127f;
	private const float WeeklyLabelSpacing = 0.145f;
	private const float CharacterSelectHeight = 0.05f;
	private const float CharacterSelectDistance = 0.125f;
	private const float CharacterSelectLargeSize = 1.6f;
	private const float CharacterSelectSmallSize = 0.6f;
	private const float CharacterSelectDotHeight = -0.01f;
	
	/// <summary>
	/// Vertical offset the main panel starts at before sliding in and returns to when sliding out.
	/// AnimatedShow and AnimatedHide both use it, so the panel leaves by the same path it came in.
	/// </summary>
	private int Main_Panel_Y_Offset = 30;
	/// <summary>
	/// Same idea for the button panel, but negative, so it moves in from the opposite side.
	/// </summary>
	private int Button_Panel_Y_Offset = -30;
	
	//End Of Level Ads
	private bool canClickThousand = false;
	
	/// <summary>
	/// Static, so the cooldown carries over between showings of the menu. It starts at the current
	/// time, so the countdown is blank and the thousand-coin video can be clicked from the start;
	/// ThousandCoinsOnClick moves it two minutes ahead.
	/// </summary>
	public static DateTime VideoResetTime = DateTime.Now;
	
	public tk2dTextMesh TimeRemainingLabel;
	public tk2dTextMesh TimeRemainingLabel2;
	
	public tk2dUIItem ThousandCoinsButton;
	
	public GameObject WeekOver;
	
	
	//Double Coins Ad
	public tk2dUIItem DoubleCoinButton;
	
	//Gem Video Ad
	public tk2dUIItem GemVideoButton;
	
	//Weekly Information
	public GameObject LegendBadge;
	public GameObject ProBadge;
	public GameObject SemiProBadge;
	public GameObject RookieBadge;
	
	public tk2dSprite BackgroundPanelLegend1;
	public tk2dSprite BackgroundPanelLegend2;
	public tk2dSprite BackgroundPanelPro1;
	public tk2dSprite BackgroundPanelPro2;
	public tk2dSprite BackgroundPanelSemiPro1;
	public tk2dSprite BackgroundPanelSemiPro2;
	public tk2dSprite BackgroundPanelRookie1;
	public tk2dSprite BackgroundPanelRookie2;
	public tk2dSprite BackgroundPanelNoMedal1;
	public tk2dSprite BackgroundPanelNoMedal2;
	
	public GameObject LegendLabel;
	public GameObject ProLabel;
	public GameObject SemiProLabel;
	public GameObject RookieLabel;
	public GameObject NoMedalLabel;
	
	public tk2dTextMesh PlatinumTopScore;
	public tk2dTextMesh GoldTopScore;
	public tk2dTextMesh SilverTopScore;
	public tk2dTextMesh BronzeTopScore;
	public tk2dTextMesh NoMedalTopScore;
	
	public tk2dTextMesh PlatinumTopScoreBack;
	public tk2dTextMesh GoldTopScoreBack;
	public tk2dTextMesh SilverTopScoreBack;
	public tk2dTextMesh BronzeTopScoreBack;
	public tk2dTextMesh NoMedalTopScoreBack;
	
	public tk2dUIItem InviteFriends;
	private bool friendsSetup = false;
	
	public tk2dTextMesh FriendsName;
	public tk2dTextMesh FriendsScore;
	public tk2dSprite BackgroundPanel1;
	public tk2dSprite BackgroundPanel2;
	public GameObject FacebookImage;
	public GameObject FacebookProfileImage;
	
	public Transform ScoresParent;
	public Transform WeeklyScoresParent;
	
	public tk2dUIScrollableArea ScoreScroll;
	public tk2dUIScrollableArea WeeklyScoreScroll;
	
	private float ScoreScrollContentLength;
	private float WeeklyScoreScrollContentLength;
	
	public GameObject FacebookPanel;
	public GameObject FacebookPanel2;
	
	public tk2dUIItem ConnectButton;
	public tk2dUIItem ConnectButton2;
	public tk2dUIItem ConnectButtonHiScore;
	public tk2dUIItem ConnectButtonWeekly;
	public tk2dUIItem WeeklyRewardsButton;
	public GameObject ComingSoon;
	public GameObject ComingSoon2;
	
	public BMXCharaceBikeManager CharacterBikeManager;
	
	public GameObject MainPanelParent;
	public GameObject ButtonPanel;
	
	public GameObject CharacterHolder;
	
	public tk2dTextMesh ScoreValue;
	public tk2dTextMesh CoinsValue;
	public tk2dTextMesh DistanceValue;
	
	public tk2dTextMesh TotalCoins;
	public tk2dTextMesh TotalGems;
	
	public tk2dUIItem HomeButton;
	public tk2dUIItem ShopButton;
	public tk2dUIItem PlayButton;
	public tk2dUIItem CharactersButton;
	public tk2dUIItem FreeStuffButton;
	public tk2dUIItem MissionsButton;
	public tk2dUIItem LocalLeaderboardsButton;
	public tk2dUIItem LeaderboardsButton;
	public tk2dUIItem CoinButton;
	public tk2dUIItem GemButton;
	
	/// <summary>
	/// Held true for the whole of AnimatedHide, so the guarded buttons ignore clicks until the next
	/// menu is opened. AnimatedShow clears it again before its first yield, so clicks are accepted
	/// while the panels slide in.
	/// </summary>
	private bool m_Animating = false;
	public int CurrentSelectedSkin;
	
	private GameObject[] OrderedCharacters;
	
	//MISSIONS
	public GameObject MissionsTab;
	public GameObject LocalLeaderboardsTab;
	public GameObject LeaderboardsTab;
	
	/// <summary>
	/// Model instances built by Show; both are destroyed and rebuilt on every Show, so only one
	/// character and one bike sit under CharacterHolder.
	/// </summary>
	private GameObject m_PlayerObject = null;
	private GameObject m_PlayerBikeObject = null;

	public MissionTabObject[] MissionTabs;
	
	public HouseAdParts houseAd;

	/// <summary>
	/// Slot of the eight-run ad cycle that fired last: 1 for remainder 2, 2 for remainder 4, 3 for
	/// remainder 6, 0 for remainder 0. The time-based catch in ProcessAds uses it to jump to the
	/// next slot.
	/// </summary>
	private int lastAdShown;
	/// <summary>
	/// Holds the Time.time at which the last ad was shown, or at which the tutorial run ended;
	/// ProcessAds subtracts it from the current time.
	/// </summary>
	private float TimeSinceLastAd;
      
	/// <summary>
	/// Hooks every button once; Show and the handlers rely on this wiring being in place.
	/// </summary>
	private void Start()
	{
		PlayButton.OnClick += PlayButtonOnClick;
		HomeButton.OnClick += HomeButtonOnClick;
		CharactersButton.OnClick += CharactersButton_OnClick;
		MissionsButton.OnClick += MissionTabOnClick;
		ShopButton.OnClick += ShopButtonOnClick;
		ThousandCoinsButton.OnClick += ThousandCoinsOnClick;
		CoinButton.OnClick += CoinsOnClick;
		GemButton.OnClick += GemsOnClick;
		FreeStuffButton.OnClick += FreeStuffButton_OnClick;
		LeaderboardsButton.OnClick += LeaderboardsTabOnClick;
		LocalLeaderboardsButton.OnClick += LocalLeaderboardsTabOnClick;

		// Finished-video callbacks come back through VideoShown, which picks the reward by
		// comparing the zone string.
		AVAdColonyManager.Instance.OnVideoWatched += VideoShown;

		// Each mission tab's skip button gets its own handler, so the tab index 0, 1 or 2 reaches
		// SkipMission.
		MissionTabs[0].SkipMissionButton.OnClick += FinishMissionAOnClick;
		MissionTabs[1].SkipMissionButton.OnClick += FinishMissionBOnClick;
		MissionTabs[2].SkipMissionButton.OnClick += FinishMissionCOnClick;

		ScoreScrollContentLength = ScoreScroll.ContentLength;

		// All four connect buttons share one handler, which only logs an analytics event.
		ConnectButton.OnClick += ConnectButtonOnClick;
		ConnectButton2.OnClick += ConnectButtonOnClick;
		ConnectButtonHiScore.OnClick += ConnectButtonOnClick;
		ConnectButtonWeekly.OnClick += ConnectButtonOnClick;

		// Hidden here and again on every Show. Show turns them on only when the player has not
		// used the social login but is signed in to a platform game service.
		ConnectButtonHiScore.gameObject.SetActive(false);
		ConnectButtonWeekly.gameObject.SetActive(false);

		// houseAd is a plain serialized object, not a component, so its Start must be called by
		// hand to hook its close and click buttons.
		houseAd.Start();

		ComingSoon.SetActive(false);
		ComingSoon2.SetActive(false);

		DoubleCoinButton.OnClick += DoubleCoinOnClick;
		GemVideoButton.OnClick	+= GemOnClick;
	}
	
	/// <summary>
	/// Returns the weekly list to the top without raising scroll events, so listeners don't react
	/// to the jump.
	/// </summary>
	public void ResetWeekly()
	{
		WeeklyScoreScroll.SetScrollPercentWithoutEvent(0.0f);
	}
	
	/// <summary>
	/// Returns the score list to the top without scroll events and clears friendsSetup.
	/// </summary>
	public void Reset()
	{
		ScoreScroll.SetScrollPercentWithoutEvent(0.0f);
		
		Debug.Log("NODE RESET FRIENDS");
		friendsSetup = false;
	}
	
	private void CharactersButton_OnClick()
	{
		// Ignored while a slide-out is running; character select opens with a true argument only
		// after the panels have left.
		if(m_Animating)
			return;
		
		this.StartCoroutine(AnimatedHide(() => {
			NMenuManager.Manager.DisplayCharacterSelect(true);
		}));
		
		GameAudioController.PlayMenuForward();
	}
	
	private void Update()
	{
		// Only refreshes while the menu is active and enabled, so the countdown labels and the
		// thousand-coin flag update just while the menu is visible.
		if( this.isActiveAndEnabled  )	
		{
			ScaleTextToFit();
			UpdateTimeTillResetText();
		}
	}
	
	/// <summary>
	/// Shows the remaining cooldown as HH:MM:SS in both labels; for example, 1 minute 5 seconds
	/// left gives "00:01:05". Once the time has passed, both labels are blanked and the flag is
	/// set.
	/// </summary>
	private void UpdateTimeTillResetText()
	{
		TimeSpan ts = VideoResetTime - System.DateTime.Now;
		
		if (ts.TotalSeconds > 0)
		{
			// Pads a single-digit value with a leading zero, so 5 becomes "05" and 12 stays "12".
			string Hours = ((ts.Hours).ToString().Length == 1 ? "0" : string.Empty) + ts.Hours;
			string Minutes = ((ts.Minutes).ToString().Length == 1 ? "0" : string.Empty) + ts.Minutes;
			string Seconds = ((ts.Seconds).ToString().Length == 1 ? "0" : string.Empty) + ts.Seconds;
			TimeRemainingLabel.text = Hours + ":" + Minutes + ":" + Seconds;
			TimeRemainingLabel2.text = Hours + ":" + Minutes + ":" + Seconds;
			canClickThousand = false;
		}
		else
		{
			TimeRemainingLabel.text = string.Empty;
			TimeRemainingLabel2.text = string.Empty;
			canClickThousand = true;
		}
	}
	
	private void IncrementAchievements()
	{
		if(GameData.ScoreChanged == true)
		{
			// The flag is cleared before the score is reported, so a later Show with no new score
			// adds no more progress.
			GameData.ScoreChanged = false;
			Achievements.AddProgressToAchievements(AchievementType.ScorePoints, GameData.ScoreThisRun);
		}
	}
	
	public override void Show()
	{
		base.Show();
		
		IncrementAchievements();
		
		bool showFacebook = true;

		// Reset on every Show so the panel state depends only on the current sign-in status.
		ConnectButtonHiScore.gameObject.SetActive(false);
		ConnectButtonWeekly.gameObject.SetActive(false);
		
		//If we are not logged in show facebook panel..
		if(PlayerData.SignedInToFacebook == 0 && showFacebook)
		{
			FacebookPanel.SetActive(true);
			FacebookPanel2.SetActive(true);
			ConnectButton.gameObject.SetActive(true);
			// Both connect buttons are put back at the same fixed local position each time.
			ConnectButton.gameObject.transform.localPosition = new Vector3(0.141f, -0.665f,-2.9f);
			ConnectButton2.gameObject.SetActive(true);
			ConnectButton2.gameObject.transform.localPosition = new Vector3(0.141f, -0.665f,-2.9f);
			
			if(AVGooglePlayInterface.IsSignedIn() || AVGooglePlayInterface.HasSignedIn() || AVGameCenterUnity.IsSignedIn() || AVGameCenterUnity.HasSignedIn())
			{
				FacebookPanel.SetActive(false);
				FacebookPanel2.SetActive(false);
				ConnectButton.gameObject.SetActive(false);
				ConnectButton2.gameObject.SetActive(false);
				
				ConnectButtonHiScore.gameObject.SetActive(true);
				ConnectButtonWeekly.gameObject.SetActive(true);
			}
			
		}
		else
		{
			FacebookPanel.SetActive(false);
			FacebookPanel2.SetActive(false);
		}
		
	    // The old instances are destroyed first, so showing the menu again doesn't stack up
	    // models.
	    if (m_PlayerObject != null)
	  		Destroy(m_PlayerObject);
		if (m_PlayerBikeObject != null)
	  		Destroy(m_PlayerBikeObject);
		
	    CharacterBikeManager.ClearCharacters();
	    // The model asset is loaded on demand if needed, and its ObjectData is then instantiated
	    // in both branches.
	    if(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).IsLoaded() == true)
	    	m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).ObjectData);
	    else
	    {
	    	CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).Load();
	    	m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).ObjectData);
	    }
	    if(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).IsLoaded() == true)
	    	m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).ObjectData);
	    else
	    {
	    	CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).Load();
	    	m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).ObjectData);
	    }

  		// If the character carries a HelmetControllerFootballer with an OptionalItemToDisable,
  		// that object is switched off for this screen. Both null checks are needed, because the
  		// component and the item can each be absent.
  		HelmetControllerFootballer hcf = (HelmetControllerFootballer) m_PlayerObject.GetComponent("HelmetControllerFootballer");
		if(hcf != null)
		if(hcf.OptionalItemToDisable != null)
		{
			Debug.Log("HAT OFF");
			hcf.OptionalItemToDisable.SetActive(false);
		}
		
		m_PlayerObject.transform.parent = CharacterHolder.transform;
		// The bike is parented to the character so the two move and scale together; the 0.7 scale
		// set on the character below also shrinks the bike.
		m_PlayerBikeObject.transform.parent = m_PlayerObject.transform;
		
		m_PlayerObject.transform.localPosition = Vector3.zero;
		m_PlayerBikeObject.transform.localPosition = Vector3.zero;
		m_PlayerObject.transform.localRotation = Quaternion.identity;

		// Setting the layer on a parent doesn't change its children, so MoveToLayer walks the
		// whole hierarchy, bike included, and puts it on layer 9.
		MoveToLayer(m_PlayerObject.transform, 9);
	    

	    // Labels start at zero so the tally counts up from zero instead of briefly showing the
	    // previous run's numbers.
	    ScoreValue.text = "0";
	    CoinsValue.text = "0";
	    DistanceValue.text = "0m";

		StartCoroutine(AnimatedShow());
		m_PlayerObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		
		UpdateAllMissionTabs();
		
		AVAdMobManager.Instance.ShowBanner();

		// JustRun makes ad pacing run once per finished run, not on every reopening of this menu.
		if(GameData.JustRun == true)
		{
			ProcessAds();
			GameData.JustRun = false;
		}

		// Both video buttons are hidden first. A run with 800 to 1200 coins (inclusive) offers the
		// coin doubler if a video is available, otherwise the gem video; any other run can offer
		// only the gem video. For example, 1,000 coins with a doubler video ready shows only the
		// doubler button, while 500 coins shows the gem button if its video is ready.
		GemVideoButton.gameObject.SetActive(false);
		DoubleCoinButton.gameObject.SetActive(false);
		if(GameData.CoinsCollectedOnRun >= 800 && GameData.CoinsCollectedOnRun <= 1200)
		{
			if( AVAdColonyManager.Instance.VideoAvailable(AVAppConstants.AdColonyCoinDoubler))
			{
				DoubleCoinButton.gameObject.SetActive(true);
				GemVideoButton.gameObject.SetActive(false);
			} 
			else if ( AVAdColonyManager.Instance.VideoAvailable(AVAppConstants.AdColonyMainMenuGem))
			{
				DoubleCoinButton.gameObject.SetActive(false);
				GemVideoButton.gameObject.SetActive(true);
			}
		}
		else 
		{
			DoubleCoinButton.gameObject.SetActive(false);
			if ( AVAdColonyManager.Instance.VideoAvailable(AVAppConstants.AdColonyMainMenuGem))
			{
				GemVideoButton.gameObject.SetActive(true);
			}
		}

	}

	/// <summary>
	/// Before the tutorial is complete, it only resets the ad timestamp, so the two-minute catch
	/// counts from then. After that, each call counts a run, then either shows the rating popup
	/// once or steps through the ad cycle.
	/// </summary>
	private void ProcessAds()
	{
		// Cleared first so it ends up true only when this call shows an ad.
		GameData.JustShownAd = false;

		//If it isnt the first time the user has played..
		if(PlayerData.CompletedTutorial == true)
		{
			GameData.NumberOfRuns++;

			// The rating popup takes the place of an ad on the run where it appears. AskedToRate
			// is set to 1, so it is offered only once.
			if(PlayerData.AskedToRate != 1 && GameData.SavedNumberOfRuns >= 2)
			{
				AVRateMe.ShowRateMePopup(null);
				PlayerData.AskedToRate = 1;
			}
			else
			{
				//Hard catch if we have played, and not shown a vid for 2 mins
				if((Time.time - TimeSinceLastAd) >= 115f && GameData.SavedNumberOfRuns != 2)
				{
					GameData.NumberOfRuns = 2 + (2*lastAdShown);
					TimeSinceLastAd = Time.time;
				}
				
				//Every 8 runs..
				if(GameData.NumberOfRuns % 8 == 2 || GameData.SavedNumberOfRuns == 3)
				{
					if(GameData.SavedNumberOfRuns != 2)
					{
						//AB mob 1
						lastAdShown = 1;
						AVAdMobManager.Instance.ShowAbMobIntersitial();
						GameData.JustShownAd = true;
						// Each branch that shows something records its slot and the time, which
						// the 115-second catch reads on later runs.
						TimeSinceLastAd = Time.time;
					}
				}
				else if(GameData.NumberOfRuns % 8 == 4)
				{
					//House Ad
					lastAdShown = 2;
					houseAd.Show();
					GameData.JustShownAd = true;
					TimeSinceLastAd = Time.time;
				}
				else if(GameData.NumberOfRuns % 8 == 6)
				{
					//AbMob 2.
					lastAdShown = 3;
					AVAdMobManager.Instance.ShowAbMobIntersitial();
					GameData.JustShownAd = true;
					TimeSinceLastAd = Time.time;
				}
				else if(GameData.NumberOfRuns % 8 == 0)
				{
					GameData.JustShownAd = true;
					AVAdMobManager.Instance.ShowAbMobIntersitial();
					lastAdShown = 0;
					TimeSinceLastAd = Time.time;

				} 


			}
		} 
		else 
		{
			TimeSinceLastAd = Time.time;
		}

	}
	
	/// <summary>
	/// Recursive and depth-first, so every descendant gets the same layer as root.
	/// </summary>
	void MoveToLayer(Transform root, int layer)
	{
	    root.gameObject.layer = layer;
	    foreach (Transform child in root)
	        MoveToLayer(child, layer);
	}
	
	public override void Hide()
	{
		// The banner is hidden here, matching the ShowBanner call in Show.
		AVAdMobManager.Instance.HideBanner();
		base.Hide();
	}
    
	private void PlayButtonOnClick()
	{
		if(m_Animating)
			return;

		// Play goes to character select without the true argument that the characters button
		// passes.
		this.StartCoroutine(AnimatedHide(() => { NMenuManager.Manager.DisplayCharacterSelect(); } ));
		
		GameAudioController.PlayMenuForward();
	}
	
	/// <summary>
	/// Each of the three tab handlers turns on exactly one of the three tab objects.
	/// </summary>
	private void MissionTabOnClick()
	{
		MissionsTab.SetActive(true);
		LocalLeaderboardsTab.SetActive(false);
		LeaderboardsTab.SetActive(false);
	}

	private void LeaderboardsTabOnClick()
	{
		MissionsTab.SetActive(false);
		LocalLeaderboardsTab.SetActive(false);
		LeaderboardsTab.SetActive(true);
	}

	private void LocalLeaderboardsTabOnClick()
	{
		MissionsTab.SetActive(false);
		LocalLeaderboardsTab.SetActive(true);
		LeaderboardsTab.SetActive(false);
	}
	
	private void FreeStuffButton_OnClick()
	{
		// Uses the same video zone as the double-coin button, so a finished video gets the same
		// reward in VideoShown.
		AVAdColonyManager.Instance.AttemptShowVideo(AVAppConstants.AdColonyCoinDoubler);
	}
	
	private void HideFacebook()
	{
		FacebookPanel.SetActive(false);
		FacebookPanel2.SetActive(false);
		ConnectButton.gameObject.SetActive(false);
		ConnectButton2.gameObject.SetActive(false);
	}
	
	private void ConnectButtonOnClick()
	{
		GoogleAnalytics.Instance.LogEvent("Facebook", "Login", "Death Screen", 1);
	}
		
	private void ShopButtonOnClick()
	{
		// The shop, coin and gem buttons open the shop menu with first arguments 0, 2 and 1
		// respectively, all with the same source label.
		NMenuManager.Manager.DisplayShopMenu(0, "Menu Death");
	}

	private void	CoinsOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(2, "Menu Death");
	}

	private void	GemsOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(1, "Menu Death");
	}

	private void HomeButtonOnClick()
	{
		if(m_Animating)
			return;
	
		// The back sound plays at once; the game is ended and this menu popped only after the
		// slide-out finishes.
		GameAudioController.PlayMenuBack();
		
		this.StartCoroutine(AnimatedHide(() => { NMenuManager.Manager.EndGame(); NMenuManager.Manager.PopMenu();} ));
	}
	
	public override void OnBackButtonPressed()
	{
		// The hardware back button behaves like the home button, with the same animation guard.
		HomeButtonOnClick();
	}
	
	private void MoreCoinsButtonOnClick(object sender, System.EventArgs e)
	{
		if(m_Animating)
			return;
		
		GameAudioController.PlayMenuForward();
		// The same guarded slide-out pattern, calling DisplayGetJarMenu once the panels have left.
		this.StartCoroutine(AnimatedHide(() => { NMenuManager.Manager.DisplayGetJarMenu(); } ));
	}
	
	private void GameCenterButtonOnClick(object sender, System.EventArgs e)
	{
		if(IsPanelShowing())
		{
		}
	}
	
	/// <summary>
	/// Snaps both panels to their offsets, then tweens them to zero over TWEEN_POSITION_TIME,
	/// keeping their z. The first showing in a run runs the tally; later showings write the final
	/// values straight away.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		m_Animating = true;	
		
		MainPanelParent.transform.localPosition = new Vector3(0.0f, Main_Panel_Y_Offset, MainPanelParent.transform.localPosition.z);
		AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, MainPanelParent.transform.localPosition.z));
		
		ButtonPanel.transform.localPosition = new Vector3(0.0f, Button_Panel_Y_Offset, ButtonPanel.transform.localPosition.z);
		AVUtility.TweenPositionEaseInOut(ButtonPanel, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, ButtonPanel.transform.localPosition.z));
		
		
		
		
		m_Animating = false;
		
		
		// TallyScores sets this flag at its end, so coming back to this screen in the same run
		// shows the totals without counting again.
		if(GameData.HasSeenDeathScreenThisRun == false)
		{
			yield return StartCoroutine(TallyScores());
			
			
			
		}
		else
		{
		ScoreValue.text = GameData.ScoreThisRun.ToString("N0");
		DistanceValue.text = GameData.DistanceThisRun.ToString("N0") + "m";
		CoinsValue.text = GameData.CoinsCollectedOnRun.ToString("N0");
		TotalCoins.text = PlayerData.Coins.ToString("N0");
		TotalGems.text = PlayerData.Gems.ToString("N0");
		}
	}
	
	private void ScaleTextToFit()
	{
	}
	
	private IEnumerator TallyScores()
	{
		// Waits for the slide-in tween to finish before counting.
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		bool upDown = false;
		bool upDownEx = false;
		
		float timeMod = 1.5f;
		
		// The coin total starts at the balance minus this run's coins and climbs back as the coins
		// tally. For example, a balance of 5,000 with 300 run coins starts at 4,700.
		TotalCoins.text = (GameData.CoinsToSpend - GameData.CoinsCollectedOnRun).ToString("N0");
		
		TotalGems.text = GameData.GemsToSpend.ToString("N0");
		
		int shownScore = 0;
		
		GameAudioController.StopScoreTally();
		GameAudioController.PlayScoreTally();
		
		while(shownScore < GameData.ScoreThisRun)
		{
			// Each frame adds ScoreThisRun × deltaTime × 1.5 (at least 1), so the count takes
			// about two thirds of a second whatever the score. For example, 30,000 at 60 fps adds
			// about 750 per frame, for about 40 frames.
			shownScore += (int)Mathf.Max(1,GameData.ScoreThisRun * (Time.deltaTime * timeMod));
			
			// Once the count is within one of the target it snaps to the exact score, so it always
			// ends on the real value and never overshoots.
			if(shownScore > GameData.ScoreThisRun-2)
				shownScore = GameData.ScoreThisRun;
			
			if(upDownEx == true)
			{
				upDown = !upDown;
				upDownEx = false;
			}
			else
				upDownEx = true;
		
			ScoreValue.text = shownScore.ToString("N0");	
			yield return new WaitForEndOfFrame();
		}
		
		GameAudioController.StopScoreTally();
		
		// On a high score, the high-score sound plays and the tally waits at least 0.6 seconds of
		// unpaused time. It also keeps waiting while the player's current or next cell is a broken
		// bridge.
		if(GameData.HitHighscore)
		{
			GameAudioController.PlayHighScore();
			
			float timeToWait = 0.6f;
			
			float t = 0;
			
			//We wait if we are going under a bridge..
			while(t < timeToWait || GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge || GameData.PlayerCurrentCell.GetNextCell().CellType == enCellType.Broken_Bridge)
			{
				// Paused frames don't count toward the wait.
				if(GameData.GameState != GameState.Pause)
					t += Time.deltaTime;
				
				yield return new WaitForEndOfFrame();
			}
		}
		else
			GameAudioController.PlayScoreTallyEnd();
		
		int shownDistance = 0;
		
		GameAudioController.StopScoreTally();
		GameAudioController.PlayScoreTally();
		
		while(shownDistance < GameData.DistanceThisRun)
		{
			shownDistance += (int)Mathf.Max(1,	GameData.DistanceThisRun * (Time.deltaTime * timeMod));
		
			// Clamped so the last step lands exactly on the run distance.
			if(shownDistance > GameData.DistanceThisRun)
				shownDistance = GameData.DistanceThisRun;
		
			upDown = !upDown;
			
			DistanceValue.text = shownDistance.ToString("N0") + "m";	
			yield return new WaitForEndOfFrame();
		}
		
		int shownCoins = 0;
		
		GameAudioController.PlayScoreTallyEnd();
		GameAudioController.StopScoreTally();
		GameAudioController.PlayScoreTally();
		
		while(shownCoins < GameData.CoinsCollectedOnRun)
		{
			shownCoins += (int)Mathf.Max(1,	GameData.CoinsCollectedOnRun * (Time.deltaTime * timeMod));
			
			if(shownCoins > GameData.CoinsCollectedOnRun)
				shownCoins = GameData.CoinsCollectedOnRun;
			
			upDown = !upDown;
			
			CoinsValue.text = shownCoins.ToString("N0");	
			// Shows the balance minus the coins still to be counted, so it reaches CoinsToSpend
			// exactly when the count ends. For example, with 5,000 and 300 collected, 100 counted
			// shows 4,800.
			TotalCoins.text = (GameData.CoinsToSpend -  (GameData.CoinsCollectedOnRun - shownCoins)).ToString("N0");
			yield return new WaitForEndOfFrame();
		}
		
		GameAudioController.StopScoreTally();
		GameAudioController.PlayScoreTallyEnd();
		
		GameData.HasSeenDeathScreenThisRun = true;
	}

	private IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;
		
		// The house ad is closed first so it doesn't stay on screen over the next menu.
		houseAd.CloseAd();

		AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0.0f, Main_Panel_Y_Offset, MainPanelParent.transform.localPosition.z));
		AVUtility.TweenPositionEaseInOut(ButtonPanel, TWEEN_POSITION_TIME, new Vector3(0.0f, Button_Panel_Y_Offset, ButtonPanel.transform.localPosition.z));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		// The finish action runs before m_Animating is cleared, so clicks stay blocked until the
		// next menu has been opened.
		finishAction();
		m_Animating = false;
	}
	
	//A
	private void FinishMissionAOnClick()
	{
		// The bounds check keeps a finished mission set from indexing past the array, and clicks
		// are ignored while the tab is animating; the B and C handlers follow the same pattern.
		if(Mission.CurrentMissionA < Mission.OneStarMissions.Length && MissionTabs[0].IsAnimating == false)
		{
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionA], 0);
		}
	}
	
	//B
	private void FinishMissionBOnClick()
	{
		if(Mission.CurrentMissionB < Mission.OneStarMissions.Length && MissionTabs[1].IsAnimating == false)
		{
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionB], 1);
		}
	}
	
	//C
	private void FinishMissionCOnClick()
	{
		if(Mission.CurrentMissionC < Mission.OneStarMissions.Length && MissionTabs[2].IsAnimating == false)
		{
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionC], 2);
		}
	}
	
	public void SkipMission(Mission missionToSkip, int abc)
	{
		// Only an incomplete mission can be skipped, and only when no dialog is open. The cost is
		// 2,500 coins per star, so a 2-star mission costs 5,000. After a yes, the balance is
		// checked; if it is too low, a second dialog offers the shop.
		if ( missionToSkip.Progress < missionToSkip.Goal && AVMsgBox.IsShowingDialog() == false)
		{
			AVMsgBox.Show("Are You Sure? ", "Are you sure you want to skip this mission for " + 2500 * missionToSkip.Stars + " Coins?",
			AVMsgBoxType.YES_NO, (response) => {
				if(response == AVMsgBoxResponse.AVMsgBoxResponse_Yes)
				{
					if( GameData.CoinsToSpend >= 2500 * missionToSkip.Stars)
						SkipMissionAfterPopup(missionToSkip, abc);
					else
					{
						AVMsgBox.Show("NOT ENOUGH COINS! ", "Would you like to visit the shop to buy more?",
						AVMsgBoxType.YES_NO, (responses) => {
							if(responses == AVMsgBoxResponse.AVMsgBoxResponse_Yes)
							{
								NMenuManager.Manager.DisplayShopMenu(2, "Missions");
							}
						});
					}
				}
			});
		}
	}
	
	public void SkipMissionAfterPopup(Mission missionToSkip, int abc)
	{
		// Incompleteness is checked again, because time passes while the dialog is open. Only a
		// PURCHASE_SUCCESS marks the mission skipped with its progress set to the goal, so the tab
		// update below sees it complete and moves on.
		if ( missionToSkip.Progress < missionToSkip.Goal &&  NMenuManager.Manager.CanSpendAmountAndPurchase(2500 * missionToSkip.Stars) == AVPurchaseEnum.PURCHASE_SUCCESS)
		{
			TotalCoins.text = GameData.CoinsToSpend.ToString("N0");
			
			int oldRank = Mission.CurrentRank;
			int oldStars = Mission.StarsInRank;
			
			
			missionToSkip.Skip = true;
			missionToSkip.Progress = missionToSkip.Goal;

			if(abc == 0)
				UpdateMissionTabA();
			else if(abc == 1)
				UpdateMissionTabB();
			else
				UpdateMissionTabC();
			
			// Saved after the change so the skip and the spent coins are kept.
			PlayerData.SaveAll();
		}
	}
	
	private void UpdateAllMissionTabs()
	{
		UpdateMissionTabA();
		UpdateMissionTabB();
		UpdateMissionTabC();
		 
	}
	
	/// <summary>
	/// Shows the current mission. If it is complete, the mission set is advanced, the index is read
	/// again (UpdateCurrentMissionSet can change it), and the tab animates into the new mission.
	/// Tabs B and C work the same way.
	/// </summary>
	public void UpdateMissionTabA()
	{
		int current = Mission.CurrentMissionA;
	
		MissionTabs[0].UpdateWithMission(Mission.OneStarMissions[current], true);
	
		if(Mission.OneStarMissions[current].Progress >= Mission.OneStarMissions[current].Goal)
		{
			//We need to animate..
			Mission.UpdateCurrentMissionSet();
	
			current = Mission.CurrentMissionA;
			MissionTabs[0].AnimateComplete(Mission.OneStarMissions[current]);
		}
	}
	
	public void UpdateMissionTabB()
	{
		int current = Mission.CurrentMissionB;
	
		MissionTabs[1].UpdateWithMission(Mission.OneStarMissions[current], true);
	
		if(Mission.OneStarMissions[current].Progress >= Mission.OneStarMissions[current].Goal)
		{
			//We need to animate..
			Mission.UpdateCurrentMissionSet();
	
			current = Mission.CurrentMissionB;
			MissionTabs[1].AnimateComplete(Mission.OneStarMissions[current]);
		}
	}
	
	public void UpdateMissionTabC()
	{
		int current = Mission.CurrentMissionC;
	
		MissionTabs[2].UpdateWithMission(Mission.OneStarMissions[current], true);
	
		if(Mission.OneStarMissions[current].Progress >= Mission.OneStarMissions[current].Goal)
		{
			//We need to animate..
			Mission.UpdateCurrentMissionSet();
	
			current = Mission.CurrentMissionC;
			MissionTabs[2].AnimateComplete(Mission.OneStarMissions[current]);
		}
	}
	
	void DoubleCoinOnClick()
	{
		// Hides the doubler button once its video starts so it can't be used twice, and offers the
		// gem video in its place if one is available.
		AVAdColonyManager.Instance.AttemptShowVideo(AVAppConstants.AdColonyCoinDoubler);
		DoubleCoinButton.gameObject.SetActive(false);
		if ( AVAdColonyManager.Instance.VideoAvailable(AVAppConstants.AdColonyMainMenuGem))
		{
			GemVideoButton.gameObject.SetActive(true);
		}
	}
	
	void GemOnClick()
	{
		AVAdColonyManager.Instance.AttemptShowVideo(AVAppConstants.AdColonyMainMenuGem);
	}
	
	void ThousandCoinsOnClick()
	{
		// Needs the cooldown to have passed and an end-of-level video to be ready. The cooldown is
		// set two minutes ahead before the video starts, so the countdown shows at once.
		if(canClickThousand == true)
		{
			if( AVAdColonyManager.Instance.VideoAvailable(AVAppConstants.AdColonyEndOfLevel) )
			{
				VideoResetTime = DateTime.Now.AddMinutes(2);
				AVAdColonyManager.Instance.AttemptShowVideo(AVAppConstants.AdColonyEndOfLevel);
				canClickThousand = false;
			}
		}
	}
	
	void VideoShown(string watched)
	{
		// Each branch compares the zone against both the Android and iOS tables, so one handler
		// serves either platform.
		if ( watched == AVAppConstants.AndroidAdColonyZones[AVAppConstants.AdColonyCoinDoubler] || watched == AVAppConstants.iOSAdColonyZones[AVAppConstants.AdColonyCoinDoubler] )
	   {
			// Adds the run's coins a second time, doubling them; for example, a balance of 5,000
			// with 300 collected becomes 5,300.
			GameData.CoinsToSpend += GameData.CoinsCollectedOnRun;
			PlayerData.Coins = GameData.CoinsToSpend;
			TotalCoins.text = PlayerData.Coins.ToString("N0");
			TotalGems.text = PlayerData.Gems.ToString("N0");
			
			// The reward dialog is skipped if another dialog is open, but the coins are still
			// granted.
			if (AVMsgBox.IsShowingDialog() == false)
			{
				AVMsgBox.Show("Reward ", "You earned " + GameData.CoinsCollectedOnRun + " Coin(s)!",
				AVMsgBoxType.OK, (response) => { });
			}
	   } 
	   else if (watched == AVAppConstants.AndroidAdColonyZones[AVAppConstants.AdColonyEndOfLevel] || watched == AVAppConstants.iOSAdColonyZones[AVAppConstants.AdColonyEndOfLevel] )
	   {
			// The end-of-level video grants a flat 1,000 coins.
			GameData.CoinsToSpend += 1000;
			PlayerData.Coins = GameData.CoinsToSpend;
			TotalCoins.text = PlayerData.Coins.ToString("N0");
			TotalGems.text = PlayerData.Gems.ToString("N0");
			
			if (AVMsgBox.IsShowingDialog() == false)
			{
				AVMsgBox.Show("Reward ", "You earned " + 1000 + " Coin(s)!",
				AVMsgBoxType.OK, (response) => { });
			}
	   }
	   else if (watched == AVAppConstants.AndroidAdColonyZones[AVAppConstants.AdColonyMainMenuGem] || watched == AVAppConstants.iOSAdColonyZones[AVAppConstants.AdColonyMainMenuGem] )
	   {
			// The gem video only refreshes the two total labels here.
			TotalCoins.text = PlayerData.Coins.ToString("N0");
			TotalGems.text = PlayerData.Gems.ToString("N0");
	   }
	   
	}

	/// <summary>
	/// A plain serializable class, so its parts can be set in the inspector on MenuDeath. Its owner
	/// must call Start to hook the buttons; Show and CloseAd always switch both holders together.
	/// </summary>
	[System.Serializable]
	public class HouseAdParts
	{
		public GameObject AdHolder;
		public GameObject CloseHolder;
		public AVAdRenderer AdRenderer;
		public tk2dUIItem Close;
		public tk2dUIItem AdClick;

		private void ClickAd()
		{
			// Forwards the click to the ad renderer, then closes the ad so it doesn't stay up
			// after being used.
			AdRenderer.Click();
			CloseAd();
		}

		public void CloseAd()
		{
			AdHolder.SetActive(false);
			CloseHolder.SetActive(false);
		}

		public void Start()
		{
			Close.OnClick += CloseAd;
			AdClick.OnClick += ClickAd;
		}

		public void Show()
		{
			AdHolder.SetActive(true);
			CloseHolder.SetActive(true);
		}
	}
}
