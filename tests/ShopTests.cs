/*
 * Drives the game's shop, currency popups and free-reward screens through the text commands of
 * World, and checks player data, label texts, panel visibility and the engine log. Each test
 * starts from a fresh main scene, with coins, gems and one played run seeded into PlayerPrefs
 * before the scene is built. OpenShop then taps into the shop, and the test taps, waits, crashes
 * or goes back. In-app purchases answer unpaid until AVInAppUnity.Instance.AnswerPaid is set to
 * true. Most tests end by asserting that no line starting with "Exception" reached the log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>Main scene on saved data with one run played (all main menu buttons slide in).</summary>
    static void Start(int coins = 0, int gems = 0, System.Action more = null)
    {
        // The seed runs after World.Reset and before the scene is built, so the scene reads these
        // prefs on load. The optional callback runs last, so it can set PlayerData fields or
        // override a pref written just above.
        World.StartMain(_ =>
        {
            PlayerPrefs.SetInt("SavedNumberOfRuns", 1);
            PlayerPrefs.SetInt("Coins", coins);
            PlayerPrefs.SetInt("Gems", gems);
            more?.Invoke();
        });
    }

    static MenuShop OpenShop()
    {
        // The one-second wait lets the shop finish sliding in before Showing is checked.
        World.Run("tap MenuMain2.Shop", "wait 1");
        Assert.True(World.Showing<MenuShop>());
        return World.Find<MenuShop>();
    }

    /// <summary>The not-enough-coins packs showing, as "index@x" left to right.</summary>
    static string CoinPacks()
    {
        MenuNotEnoughCoins popup = World.Find<MenuNotEnoughCoins>();
        // Each item is paired with its index before the inactive ones are filtered out, so the
        // index printed is its place in InAppItems. "0.###" with the invariant culture gives a
        // locale-independent form such as "-0.363", and "0" for zero.
        return string.Join(" ", popup.InAppItems.Select((item, i) => (item, i)).Where(p => p.item.Holder.activeSelf)
            .OrderBy(p => p.item.Holder.transform.localPosition.x)
            .Select(p => p.i + "@" + p.item.Holder.transform.localPosition.x.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)));
    }

    /// <summary>A run with the free revive used up, crashed, the gem revive tapped.</summary>
    static void CrashAndTapSaveMe()
    {
        // The waits let the run get going before the crash and let the resurrection menu come up
        // before its button is tapped.
        World.Run("tap MenuMain2.TapToPlay", "wait 2", "crash", "wait 0.5", "tap MenuResurrection.ButtonSaveMe");
    }

    [Fact]
    public void BuyingAHelmetTakesItsPriceAndSavesTheCountOrOpensTheCoinPacks()
    {
        // The asserts fix the helmet at 1000 coins: 1500 - 1000 = 500. A second tap with only 500
        // left buys nothing and switches the shop to its in-app scroll instead.
        Start(1500);
        MenuShop shop = OpenShop();
        World.Run("tap MenuShop.ConsumableItems[0].BuyButton");
        Assert.Equal(500, GameData.CoinsToSpend);
        Assert.Equal(500, PlayerData.Coins);
        Assert.Equal(1, PlayerData.Helmet);
        Assert.Equal("1", shop.ConsumableItems[0].itemAmount.text);
        Assert.Equal("500", shop.CoinAmount.text);

        World.Run("tap MenuShop.ConsumableItems[0].BuyButton");
        Assert.Equal(1, PlayerData.Helmet);
        Assert.Equal(500, GameData.CoinsToSpend);
        Assert.True(shop.InAppScroll.activeSelf);
        Assert.False(shop.PowerupScroll.activeSelf);
        // The second tap leaves the helmet count and the coins unchanged. The scroll position 0.7
        // is the same one the free-reward screen's Coins button opens.
        Assert.Equal(0.7f, shop.InAppScrollArea.Value);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void MagnetUpgradesStepLevelAndPriceUntilMax()
    {
        Start(50000);
        MenuShop.ShopPowerup magnet = OpenShop().PowerupItems[0];
        Assert.Equal("500", magnet.PriceTextFront.text);
        // After each purchase the price label shows the next level's cost, and "Max" appears once
        // level 5 is reached.
        string[] prices = { "1,500", "4,000", "10,000", "25,000", "Max" };
        for (int level = 1; level <= 5; level++)
        {
            World.Run("tap MenuShop.PowerupItems[0].BuyButton");
            Assert.Equal("Level " + level, magnet.LevelText.text);
            Assert.Equal(prices[level - 1], magnet.PriceTextFront.text);
            Assert.Equal(level, PlayerData.Magnet);
        }
        // Five upgrades cost 500 + 1500 + 4000 + 10000 + 25000 = 41000, leaving 9000 of the 50000.
        Assert.Equal(50000 - 41000, PlayerData.Coins);
        Assert.True(magnet.FullLevels.All(pip => pip.gameObject.activeSelf));
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void AMysteryCardTakesItsPriceAndGivesATokenToALockedTokenRider()
    {
        Start(6000, 0, () =>
        {
            // Two riders are unlocked and the tokens are set one short of the maximum, so the
            // card's token is expected to go to the Hero and complete it ("10/10").
            CharacterData.GetDataForID(BMXCharacterBikeIds.SAUSAGE_NURSE).Unlock(0);
            CharacterData.GetDataForID(BMXCharacterBikeIds.SAUSAGE_ZOMBIE).Unlock(0);
            HeroToken.Instance.CurrentTokens = HeroToken.Instance.MaxTokens - 1;
        });
        OpenShop();
        Assert.Contains("showing: MenuMysteryCard", World.Run("tap MenuShop.ConsumableItems[3].BuyButton"));
        // The mystery card costs 5000 here: 6000 - 5000 = 1000.
        Assert.Equal(1000, PlayerData.Coins);
        MenuMysteryCard card = World.Find<MenuMysteryCard>();
        Assert.Equal("Hero", card.RiderName.text);
        Assert.Equal("10/10 UNLOCKED!", card.TokenCount.text);
        Assert.True(CharacterData.GetDataForID(BMXCharacterBikeIds.SAUSAGE_HERO).IsUnlocked(0));

        Assert.Contains("showing: MenuShop", World.Run("tap MenuMysteryCard.CloseButton"));
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void InAppPacksChangeNothingUnpaidAndAddTheirCoinsOrGemsWhenPaid()
    {
        // Only the run count is seeded, so coins and gems start at zero. The folder is kept so
        // that the saved prefs file can be read afterwards.
        string folder = World.StartMain(_ => PlayerPrefs.SetInt("SavedNumberOfRuns", 1));
        OpenShop();
        World.Run("tap MenuShop.InApps", "tap MenuShop.InAppItems[5].BuyButton");
        Assert.Contains("Purchase Pouch Of Coins: unpaid", EngineHost.Log);
        Assert.Equal(0, GameData.CoinsToSpend);

        // Once purchases answer paid, pack 5 adds 40000 coins and pack 1 adds 110 gems.
        AVInAppUnity.Instance.AnswerPaid = true;
        World.Run("tap MenuShop.InAppItems[5].BuyButton", "tap MenuShop.InAppItems[1].BuyButton");
        Assert.Equal(40000, GameData.CoinsToSpend);
        Assert.Equal(110, GameData.GemsToSpend);
        // Reading the file proves that the totals were written to disk, not only held in memory.
        string saved = File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));
        Assert.Contains("Coins\ti\t40000", saved);
        Assert.Contains("Gems\ti\t110", saved);
        Assert.Equal("40,000", World.Find<MenuShop>().CoinAmount.text);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void ResourceItemReadsInfoAndOpensThePopupOrBoughtOnceUnlocked()
    {
        Start();
        MenuShop shop = OpenShop();
        // Before the rider is unlocked, the first resource tile acts as an info button that opens
        // its popup.
        Assert.Equal("INFO", shop.ResourceItems[0].PriceTextFront.text);
        Assert.Contains("showing: MenuDaredevilPopup", World.Run("tap MenuShop.ResourceItems[0].BuyButton"));

        // Bought elsewhere (the character screen), the tile reads BOUGHT on the next show.
        World.Run("wait 1", "back", "wait 1", "back", "wait 1");
        // The rider is unlocked outside the shop, after both menus have been backed out of, so the
        // tile has to refresh when the shop is shown again.
        CharacterData.GetDataForID(BMXCharacterBikeIds.SAUSAGE_KING).Unlock(0);
        OpenShop();
        Assert.Equal("BOUGHT", shop.ResourceItems[0].PriceTextFront.text);
        // The trailing newline makes the match end at the shop's name, so no longer menu name can
        // satisfy it and the tap opens nothing.
        Assert.Contains("showing: MenuShop\n", World.Run("tap MenuShop.ResourceItems[0].BuyButton"));
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void BuyingSugarWithTooFewCoinsShowsThreePacksUntilTheCoinsAreGained()
    {
        Start(1000);
        World.Run("tap MenuMain2.Characters", "wait 1", "tap MenuCharacterSelect.Bikes", "wait 1",
            "tap MenuCharacterSelect.BikeDataArray[2].BikeButton");
        Assert.Contains("MenuNotEnoughCoins", World.Run("tap MenuCharacterSelect.EquipButton"));
        MenuNotEnoughCoins popup = World.Find<MenuNotEnoughCoins>();
        // The third bike costs 10000 here: 1000 coins held plus 9000 more.
        Assert.Equal("You Need 9,000 More Coins", popup.NeedMore.text);
        Assert.Equal("1@-0.363 2@0 4@0.363", CoinPacks());
        Assert.Equal("40,000 Coins", popup.InAppItems[1].DescriptionText.text);

        AVInAppUnity.Instance.AnswerPaid = true;
        World.Run("tap MenuNotEnoughCoins.InAppItems[1].ButtonBuy");
        // Pack 1 adds 40000 coins to the 1000 already held, and the popup closes back onto the
        // character screen.
        Assert.Equal(41000, PlayerData.Coins);
        Assert.False(World.Showing<MenuNotEnoughCoins>());
        Assert.True(World.Showing<MenuCharacterSelect>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void ReviveShortOfGemsShowsThreeGemPacksThatCloseOnceBought()
    {
        // The free revive is marked as used, and the free gems have already been awarded, so the
        // short-of-gems popup appears rather than the free gems panel.
        Start(0, 0, () => { PlayerData.Revived = true; PlayerPrefs.SetInt("AwardedSaveMe", 1); });
        CrashAndTapSaveMe();
        World.Run("wait 1");
        MenuNotEnoughGems popup = World.Find<MenuNotEnoughGems>();
        Assert.True(popup.IsPanelShowing());
        Assert.Equal(new[] { "25 Gems", "110 Gems", "300 Gems" }, popup.InAppItems.Select(i => i.DescriptionText.text));
        Assert.Equal("You Need 1 More Gems", popup.NeedMore.text);

        AVInAppUnity.Instance.AnswerPaid = true;
        World.Run("tap MenuNotEnoughGems.ButtonBuy1", "wait 0.5");
        Assert.False(popup.IsPanelShowing());
        // The 25-gem pack is bought and the revive costs one gem (the popup asked for 1 more with
        // 0 held), so 24 remain and play resumes.
        Assert.Equal(24, PlayerData.Gems);
        Assert.True(World.Showing<MenuPlay>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void FreeCoinsAndGemsScreenPaysEachOfferOnceAndOpensTheShopTabs()
    {
        Start();
        OpenShop();
        World.Run("tap MenuShop.FreeCoinGems", "wait 1");
        MenuFreeCoinGem free = World.Find<MenuFreeCoinGem>();
        Assert.Contains("dialog: Title: Reward  | Message: You earned 750 coins!", World.Run("tap MenuFreeCoinGem.LikeFacebook"));
        Assert.Equal("https://www.facebook.com/ExampleGamePage", EngineHost.LastOpenedURL);
        Assert.False(free.FacebookHolder.activeSelf);
        World.Run("tap AVMsgBox.OkButton", "tap MenuFreeCoinGem.LikeTwitter", "tap AVMsgBox.OkButton");
        Assert.StartsWith("https://twitter.com/", EngineHost.LastOpenedURL);
        Assert.False(free.TwitterHolder.activeSelf);
        // Each social offer pays 750 coins, so the two together give 1500.
        Assert.Equal(1500, PlayerData.Coins);
        Assert.Equal("1,500", free.CurrentCoins.text);

        World.Run("tap MenuFreeCoinGem.WatchVideo", "tap AVMsgBox.OkButton");
        // Watching the video grants a single gem.
        Assert.Equal(1, PlayerData.Gems);

        MenuShop shop = World.Find<MenuShop>();
        World.Run("tap MenuFreeCoinGem.Coins");
        Assert.True(shop.IsPanelShowing() && shop.InAppScroll.activeSelf);
        Assert.Equal(0.7f, shop.InAppScrollArea.Value);
        World.Run("back", "tap MenuFreeCoinGem.Gems");
        // The Coins button opens the in-app scroll at 0.7 and the Gems button opens it at 0, and
        // the source is recorded in InAppFrom.
        Assert.Equal(0f, shop.InAppScrollArea.Value);
        Assert.Equal("Free Coin Gem", MenuShop.InAppFrom);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void FirstTimeShortOfGemsTheFreeGemsPanelGivesFiveGemsAndCloses()
    {
        // Here AwardedSaveMe is left unset, so tapping the gem revive first shows the free gems
        // panel.
        Start(0, 0, () => PlayerData.Revived = true);
        CrashAndTapSaveMe();
        Assert.True(World.Showing<MenuFreeGemsInfoPanel>());
        World.Run("wait 1", "tap MenuFreeGemsInfoPanel.ButtonGetFreeGems");
        Assert.Equal(5, PlayerData.Gems);
        Assert.Equal(1, PlayerPrefs.GetInt("AwardedSaveMe"));
        Assert.False(World.Showing<MenuFreeGemsInfoPanel>());
        Assert.True(World.Showing<MenuResurrection>());

        // The back key closes the panel through the same grant.
        Start(0, 0, () => PlayerData.Revived = true);
        CrashAndTapSaveMe();
        World.Run("wait 1", "back");
        Assert.Equal(5, PlayerData.Gems);
        Assert.True(World.Showing<MenuResurrection>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void OffersScreenShowsSavedCoinsAndGemsAndSlidesOutOnBack()
    {
        Start(1234, 56);
        // The offers screen is opened through the menu manager directly, with no button tap.
        NMenuManager.Manager.DisplayGetJarMenu();
        MenuGetJar jar = World.Find<MenuGetJar>();
        Assert.Equal("1,234", jar.CurrentCoinsLabel.text);
        Assert.Equal("56", jar.CurrentGemsLabel.text);
        World.Run("wait 0.5");
        // After 0.5 seconds the anchor sits at zero, which means the slide-in has finished.
        Assert.Equal(Vector3.zero, jar.TopAnchorOffsetObject.transform.localPosition);

        World.Run("back", "wait 0.2");
        Assert.True(jar.IsPanelShowing());
        // Partway through the slide-out the panel still counts as showing, while its anchor has
        // already moved upward.
        Assert.True(jar.TopAnchorOffsetObject.transform.localPosition.y > 0f);
        World.Run("wait 0.3");
        Assert.False(jar.IsPanelShowing());
        Assert.True(World.Showing<MenuMain2>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void AnUpgradeShortOfCoinsChangesNothingAndOpensTheCoinPacks()
    {
        // The score doubler starts at level 3 with only 1000 coins, which is too few for the next
        // upgrade, so the level and the coins stay as they are.
        Start(1000, 0, () => PlayerData.ScoreDoubler = 3);
        MenuShop shop = OpenShop();
        World.Run("tap MenuShop.PowerupItems[3].BuyButton");
        Assert.Equal(3, PlayerData.ScoreDoubler);
        Assert.Equal(1000, PlayerData.Coins);
        Assert.True(shop.InAppScroll.activeSelf);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void ConsumableCountsPastNinetyNineShowAtSmallerScale()
    {
        Start(1000, 0, () => PlayerData.Helmet = 99);
        MenuShop.ShopConsumable helmet = OpenShop().ConsumableItems[0];
        Assert.Equal("99", helmet.itemAmount.text);
        Assert.Equal(Vector3.one, helmet.itemAmount.transform.localScale);
        World.Run("tap MenuShop.ConsumableItems[0].BuyButton");
        Assert.Equal("100", helmet.itemAmount.text);
        // Counts of 100 and more are drawn at 0.7 scale; 99 still shows at full size.
        Assert.Equal(Vector3.one * 0.7f, helmet.itemAmount.transform.localScale);
    }

    [Fact]
    public void NotEnoughCoinsShowsFewerPacksAsTheShortfallGrows()
    {
        Start(1000);
        NMenuManager.Manager.DisplayNotEnoughCoinsMenu(200000);
        // Packs too small to cover the shortfall are hidden, and the ones left are recentred. Two
        // packs sit at ±0.25, one sits at 0, and a 2000000 shortfall leaves none (an empty
        // string).
        Assert.Equal("3@-0.25 4@0.25", CoinPacks());
        NMenuManager.Manager.DisplayNotEnoughCoinsMenu(1000000);
        Assert.Equal("4@0", CoinPacks());
        NMenuManager.Manager.DisplayNotEnoughCoinsMenu(2000000);
        Assert.Equal("", CoinPacks());
    }

    [Fact]
    public void OneTimeRewardsAreNotOfferedAgain()
    {
        // Marking one reward as already claimed hides only that offer, while the other stays
        // available.
        Start(0, 0, () => PlayerData.FacebookLiked = 1);
        OpenShop();
        World.Run("tap MenuShop.FreeCoinGems");
        MenuFreeCoinGem free = World.Find<MenuFreeCoinGem>();
        Assert.False(free.FacebookHolder.activeSelf);
        Assert.True(free.TwitterHolder.activeSelf);
    }
}
