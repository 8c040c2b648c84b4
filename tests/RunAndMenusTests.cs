/*
 * Drives the game's menus and run flow end to end through the scripted World harness. Each test
 * seeds saved preferences, starts the main scene, then sends tap, wait, crash, ring and back
 * commands, and checks the menu shown, label texts and PlayerData, GameData or Mission values. The
 * helpers bundle the seeding and command sequences the tests reuse. The tests share static game
 * state (PlayerData, GameData, Mission and MenuDeath.VideoResetTime), so each begins with
 * World.StartMain or World.Reset, and most end by asserting that no exceptions were raised.
 * Several checks read the real clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily task, the end of a run (death screen, revive, high score), settings, the Facebook,
/// resource-pack and Santa popups, then the rules they rest on. No level runs here: a run collects
/// coins through the example's coin rings, or a test gives the run its score, distance and coins
/// the way the runner would, through GameData.
/// </summary>
public class RunAndMenusTests
{
    /// <summary>Seeds saved data: key, value pairs (int or string).</summary>
    static Action<string> Saved(params object[] pairs) => _ =>
    {
        // Walks the arguments two at a time: a string value is saved with SetString, anything else
        // is cast to int. The array must have even length, and the returned action ignores its
        // string argument. A key given twice keeps its last value, which is how a test overrides a
        // key from Veteran by concatenating its own pairs after it.
        for (int i = 0; i < pairs.Length; i += 2)
            if (pairs[i + 1] is string s)
                PlayerPrefs.SetString((string)pairs[i], s);
            else
                PlayerPrefs.SetInt((string)pairs[i], (int)pairs[i + 1]);
    };

    /// <summary>A player who has played before: the revive costs gems and no Facebook popup.</summary>
    static readonly object[] Veteran = { "SavedNumberOfRuns", 1, "Revived", 1, "SignedInToFacebook", 1, "CompletedTutorial", 1 };

    /// <summary>
    /// Starts from the main menu, so it only works while MenuMain2 is showing. It taps play and
    /// gives the run a second to begin.
    /// </summary>
    static void StartRun() => World.Run("tap MenuMain2.TapToPlay", "wait 1");

    /// <summary>Crash and let the revive countdown run out.</summary>
    static void Die() => World.Run("crash", "wait 4");

    /// <summary>
    /// Works only from the death screen. The route passes through character select, whose Play
    /// button starts the next run.
    /// </summary>
    static void PlayAgain() => World.Run("tap MenuDeath.PlayButton", "wait 1", "tap MenuCharacterSelect.Play", "wait 1");

    /// <summary>
    /// Produces the yyyy-MM-dd form the tests save under DailyTaskDate, shifted by a whole number
    /// of days. For example, -1 gives yesterday and -2 the day before that.
    /// </summary>
    static string Today(int days = 0) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");

    [Fact]
    public void DailyTaskShowsCountdownWordPrizeAndTicksThenAchievementsAndMissions()
    {
        // Today's task word is MAGNET with MA already spelled, and three days of the run are
        // already complete.
        World.StartMain(Saved("SavedNumberOfRuns", 1, "DailyTaskDate", Today(), "DailyTaskWord", "MAGNET",
            "DailyTaskProgress", "MA", "DailyTaskDays", 3));
        World.Run("tap MenuMain2.Daily", "wait 1", "tap MenuMissions.DailyTaskButton", "wait 1");
        Assert.True(World.Showing<MenuDailyTask>());
        MenuDailyTask daily = World.Find<MenuDailyTask>();
        // The countdown is drawn when its seconds change: with the clock at hh:mm:59 it reads 0 and
        // is drawn a real second later.
        for (int i = 0; i < 30 && daily.TimeRemainingLabel.text == ""; i++)
        {
            // Waits at most 30 × 50 ms, which is 1.5 s of real time, running one engine frame per
            // pass until the countdown label has text.
            System.Threading.Thread.Sleep(50);
            EngineHost.RunFrame();
        }
        // The label must match the time left until midnight within two seconds either way.
        // TimeSpan.Parse reads its hh:mm:ss text.
        Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - TimeSpan.Parse(daily.TimeRemainingLabel.text)).TotalSeconds, -2, 2);
        Assert.Equal("MAGNET", daily.WODOutline.text);
        Assert.Equal("MA", daily.WOD.text);
        Assert.True(Commands.OnScreen(daily.WODOutline.gameObject));
        // With three days done, the next prize is 3 gems, so only the gem icon shows. The fourth
        // day's panel (index 3) gives the same prize in its own wording.
        Assert.Equal("WIN 3", daily.Prize.text);
        Assert.True(daily.PrizeGem.activeSelf && !daily.PrizeCoin.activeSelf);
        Assert.Equal("3 GEMS", daily.TaskPanels[3].Prize.text);
        // Seven panels, one per day. The first three carry ticks, matching the saved DailyTaskDays
        // of 3.
        Assert.Equal(new[] { true, true, true, false, false, false, false }, daily.TaskPanels.Select(p => p.CompleteTick.activeSelf));

        // Opening achievements signs in to Google Play first if needed, then logs that they were
        // shown.
        World.Run("tap MenuDailyTask.Achievements", "wait 0.1");
        Assert.True(AVGooglePlayInterface.IsSignedIn());
        Assert.Contains("Google Play: achievements shown", EngineHost.Log);
        World.Run("tap MenuDailyTask.MissionsButton", "wait 1");
        Assert.True(World.Showing<MenuMissions>());
        World.Run("tap MenuMissions.DailyTaskButton", "wait 1", "tap MenuDailyTask.BackButton", "wait 1");
        Assert.True(World.Showing<MenuMain2>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void DeathScreenTalliesTheRunShowsMissionsAndLeadsOn()
    {
        // Coins 5000 plus the run's 1,000 gives the 6,000 total. BestScore 100000 is far above the
        // run's 1234, so no high-score screen comes between the death and the tally.
        World.StartMain(Saved(Veteran.Concat(new object[] { "Coins", 5000, "BestScore", 100000 }).ToArray()));
        StartRun();
        GameData.AddScoreToRun(1234);
        GameData.AddCoinsToRun(1000);
        GameData.DistanceThisRun = 250;
        Die();
        Assert.True(World.Showing<MenuDeath>());
        // The extra three seconds pass before any label on the death screen is read.
        World.Run("wait 3");
        MenuDeath death = World.Find<MenuDeath>();
        // Score and coins are shown with thousands separators, and distance with an "m" suffix.
        Assert.Equal("1,234", death.ScoreValue.text);
        Assert.Equal("250m", death.DistanceValue.text);
        Assert.Equal("1,000", death.CoinsValue.text);
        Assert.Equal("6,000", death.TotalCoins.text);
        // The run's 1,000 coins finished "Collect 500 coins"; its slot moved on.
        Assert.Equal(new[] { "Buy an item in the shop", "Use a helmet", "Play 3 runs" }, death.MissionTabs.Select(t => t.DescriptionText.text));
        // One run played counts as 1 of the 3 needed by the new third mission.
        Assert.Equal("1/3", death.MissionTabs[2].ProgressText.text);

        // 800 to 1,200 coins on the run offer the coin doubler.
        Assert.True(death.DoubleCoinButton.gameObject.activeSelf);
        Assert.False(death.GemVideoButton.gameObject.activeSelf);
        // World.Run returns the message box text. Doubling pays the run's 1,000 coins again: 6,000
        // + 1,000 = 7,000.
        Assert.Contains("You earned 1000 Coin(s)!", World.Run("tap MenuDeath.DoubleCoinButton"));
        Assert.Equal(7000, PlayerData.Coins);
        World.Run("tap AVMsgBox.OkButton");

        // Each shop button on the death screen opens the shop at its own scroll position: coins at
        // 0.7, gems at 0. Back always returns to the death screen.
        World.Run("tap MenuDeath.CoinButton", "wait 0.5");
        Assert.True(World.Showing<MenuShop>());
        Assert.Equal(0.7f, World.Find<MenuShop>().InAppScrollArea.Value);
        World.Run("back", "wait 1", "tap MenuDeath.GemButton", "wait 0.5");
        Assert.Equal(0f, World.Find<MenuShop>().InAppScrollArea.Value);
        Assert.True(World.Find<MenuShop>().InAppScroll.activeSelf);
        World.Run("back", "wait 1", "tap MenuDeath.ShopButton", "wait 0.5");
        Assert.True(World.Showing<MenuShop>());
        World.Run("back", "wait 1", "tap MenuDeath.PlayButton", "wait 1");
        Assert.True(World.Showing<MenuCharacterSelect>());
        World.Run("back", "wait 1", "tap MenuDeath.HomeButton", "wait 1");
        Assert.True(World.Showing<MenuMain2>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void ReviveIsFreeFirstThenCostsGemsAndTappingShortensTheCountdown()
    {
        // The player has not played or revived before, so the first revive is free and shows the
        // tutorial button instead of the gem price.
        World.StartMain(Saved("Gems", 3));
        StartRun();
        World.Run("crash");
        MenuResurrection revive = World.Find<MenuResurrection>();
        Assert.True(revive.TutorialButton.activeSelf && !revive.GemButton.activeSelf);
        // The free revive's clock never runs out.
        World.Run("wait 5");
        Assert.True(World.Showing<MenuResurrection>());
        // Taking the free revive sets PlayerData.Revived and puts the run straight back into the
        // Playing state.
        World.Run("tap MenuResurrection.ButtonTutorial");
        Assert.True(World.Showing<MenuPlay>());
        Assert.True(PlayerData.Revived);
        Assert.Equal(GameState.Playing, GameData.GameState);

        // The second crash in the same run now charges gems: a cost of 1 against the 3 owned.
        World.Run("wait 1", "crash", "wait 0.5");
        Assert.True(revive.GemButton.activeSelf && !revive.TutorialButton.activeSelf);
        Assert.Equal("1", revive.GemsCostTextFront.text);
        Assert.Equal("3", revive.CurrentGems.text);
        // Five taps take 1.5 s off the 3 s countdown.
        World.Run(Enumerable.Repeat("tap MenuResurrection.TapToSkip", 5).Append("wait 1.3").ToArray());
        Assert.True(World.Showing<MenuFacebookPopup>());
        Assert.Equal(GameState.Dead, GameData.GameState);
        World.Run("wait 0.5", "tap MenuFacebookPopup.CloseButton", "wait 0.5");
        Assert.True(World.Showing<MenuDeath>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void HighScoreShowsRiderAndScoreFadesMusicInAndTapGoesToDeathScreen()
    {
        // BestScore 50 is low enough that this run's score beats it.
        World.StartMain(Saved(Veteran.Concat(new object[] { "BestScore", 50 }).ToArray()));
        StartRun();
        // Each ring gives 6 coins, so two rings give the 12 coins checked below.
        World.Run("ring 6", "ring 6");
        Die();
        Assert.True(World.Showing<MenuHighScore>());
        MenuHighScore high = World.Find<MenuHighScore>();
        // Twelve coins score 10 points each here, 120 in all, scaled by the current
        // ScoreMultiplier.
        Assert.Equal((120 * GameData.ScoreMultiplier).ToString(), high.HighScore.text);
        Assert.Equal(12, GameData.CoinsCollectedOnRun);
        // The saved preferences file holds one tab-separated line per key: key, type tag, value.
        // Veteran seeds no coins, so the run's 12 are the whole balance.
        Assert.Contains("Coins\ti\t12", File.ReadAllLines(Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt")));
        // Exactly one rider model is placed in the character holder.
        Assert.Equal(1, high.CharacterHolder.transform.childCount);
        AudioSource music = Camera.main.audio;
        Assert.False(music.isPlaying);
        // Shown 0.7 s ago: silent for 2 s, then 2 s up to full volume.
        World.Run("wait 2");
        Assert.True(music.isPlaying);
        // Two seconds into a two-second fade, the volume is only partly raised; the range allows
        // for frame timing.
        Assert.InRange(music.volume, 0.2f, 0.6f);
        World.Run("wait 2");
        Assert.InRange(music.volume, 1f, 1.02f);
        World.Run("tap MenuHighScore.TapToContinue", "wait 1");
        Assert.True(World.Showing<MenuDeath>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void SettingsMuteSoundSignInAndOutOpenLinksAndShowTheVersion()
    {
        // An achievement earned before sign-in is saved, so signing in later reports it.
        World.StartMain(Saved("AchievementBuyBike", 1));
        World.Run("tap MenuMain2.Settings", "wait 1");
        MenuOptions options = World.Find<MenuOptions>();
        // The version label puts the "v: " prefix before the version string.
        Assert.Equal("v: 1.0.0", options.VersionNumberText.text);
        Assert.True(options.SoundToggle.IsOn);

        // A single toggle mutes the music, the audio manager and the obstacle sounds together.
        World.Run("tap MenuOptions.SoundToggle");
        Assert.True(AudioManager.MusicMuted && Camera.main.audio.mute && AudioManager.Manager.audio.mute);
        Assert.True(csGranRun.Instance.ObstaclesMuted);
        // Closing and reopening the options shows the toggle still off, so the muted state
        // outlives the menu.
        World.Run("tap MenuOptions.CloseButton", "wait 1", "tap MenuMain2.Settings", "wait 1");
        Assert.False(options.SoundToggle.IsOn);
        World.Run("tap MenuOptions.SoundToggle");
        Assert.False(AudioManager.MusicMuted || Camera.main.audio.mute || AudioManager.Manager.audio.mute || csGranRun.Instance.ObstaclesMuted);

        // Signing in swaps the login control for the logout one and reports the saved BuyBike
        // achievement.
        World.Run("tap MenuOptions.GooglePlayLoginButton");
        Assert.True(options.GooglePlayLogoutObject.activeSelf && !options.GooglePlay.activeSelf);
        Assert.Equal(new[] { "BuyBike" }, AVGooglePlayInterface.Instance.Reported);
        World.Run("tap MenuOptions.GooglePlayLogoutButton");
        Assert.False(AVGooglePlayInterface.IsSignedIn());
        Assert.True(options.GooglePlay.activeSelf && !options.GooglePlayLogoutObject.activeSelf);

        // The privacy button opens the policy page. The contact button opens a mail link whose
        // subject carries the game name and version, with spaces percent-encoded.
        World.Run("tap MenuOptions.PrivacyPolicyUI");
        Assert.Equal("https://www.studio.example/privacy", EngineHost.LastOpenedURL);
        World.Run("tap MenuOptions.ContactUI");
        Assert.StartsWith("mailto:support@studio.example?subject=Sausage%20Run%201.0.0", EngineHost.LastOpenedURL);
        World.Run("back", "wait 1");
        Assert.True(World.Showing<MenuMain2>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void FacebookPopupsLogConnectAndCloseToHighScoreOrBack()
    {
        // The player has a run and a revive on record but is not signed in to Facebook, so both
        // Facebook popups appear. BestScore 50 is below the 120 scored later.
        World.StartMain(Saved("SavedNumberOfRuns", 1, "Revived", 1, "BestScore", 50));
        // The Friends button opens the main-menu form of the popup. Connect logs a login, and
        // Close returns to the main menu.
        World.Run("tap MenuMain2.Friends", "wait 1", "tap MenuFacebookPopupMainMenu.ConnectButton", "tap MenuFacebookPopupMainMenu.CloseButton", "wait 1");
        Assert.True(World.Showing<MenuMain2>());

        StartRun();
        GameData.AddScoreToRun(120);
        Die();
        Assert.True(World.Showing<MenuFacebookPopup>());
        // After a run that sets a high score, closing the popup leads to the high-score screen
        // rather than the death screen.
        World.Run("tap MenuFacebookPopup.ConnectButton", "tap MenuFacebookPopup.CloseButton", "wait 0.5");
        Assert.True(World.Showing<MenuHighScore>());
        // Each popup logs its own login event, labelled by where it was opened, in the order they
        // were tapped.
        Assert.Equal(new[] { "Facebook, Login, Facebook Popup From Main Menu, 1", "Facebook, Login, Facebook Popup, 1" },
            GoogleAnalytics.Instance.Events);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void SantaAndResourcePackPopupsShowPriceAndDaysAskTheStoreAndCloseWhenBought()
    {
        World.StartMain(Saved("SavedNumberOfRuns", 1));
        // The popup shows the price taken from entry 10 of the in-app purchase list.
        AVAppConstants.InAppPurchases[10].Price = "$4.99";
        World.Run("tap MenuMain2.WhatsNewButton", "wait 1");
        MenuSantaPopup santa = World.Find<MenuSantaPopup>();
        Assert.Equal("ONLY " + GameData.DaysRemainOfChristmas + " DAYS REMAINING!", santa.TimeRemainFront.text);
        Assert.Equal("$4.99", santa.PriceBack.text);
        // The store answers unpaid by default, so the popup stays open after Buy.
        World.Run("tap MenuSantaPopup.BuyButton", "wait 1");
        Assert.True(World.Showing<MenuSantaPopup>());
        Assert.Contains("Purchase Santa Pack: unpaid", EngineHost.Log);
        World.Run("tap MenuSantaPopup.CloseButton", "wait 1");
        Assert.True(World.Showing<MenuMain2>());

        // The first resource item in the shop opens the Daredevil popup instead of buying
        // directly. Closing it returns to the shop.
        World.Run("wait 1", "tap MenuMain2.Shop", "wait 1", "tap MenuShop.ResourceItems[0].BuyButton", "wait 1");
        Assert.True(World.Showing<MenuDaredevilPopup>());
        World.Run("tap MenuDaredevilPopup.CloseButton", "wait 1");
        Assert.True(World.Showing<MenuShop>());
        World.Run("tap MenuShop.ResourceItems[0].BuyButton", "wait 1");
        // From here the test store reports purchases as paid, and a paid purchase closes the
        // popup.
        AVInAppUnity.Instance.AnswerPaid = true;
        World.Run("tap MenuDaredevilPopup.BuyButton", "wait 1");
        Assert.True(World.Showing<MenuShop>());

        // With purchases now paid, the Santa pack buy closes its popup back to the main menu.
        World.Run("back", "wait 1", "tap MenuMain2.WhatsNewButton", "wait 1", "tap MenuSantaPopup.BuyButton", "wait 1");
        Assert.True(World.Showing<MenuMain2>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void ReviveCostDoublesPerReviveBoughtAndStartsAtOneEachRun()
    {
        // Ten gems pay for revives costing 1, 2 and 4, which leaves 3.
        World.StartMain(Saved(Veteran.Concat(new object[] { "Gems", 10 }).ToArray()));
        StartRun();
        MenuResurrection revive = World.Find<MenuResurrection>();
        var costs = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            // The half second after each crash lets the revive screen fill in its cost label.
            World.Run("crash", "wait 0.5");
            costs.Add(revive.GemsCostTextFront.text);
            World.Run("tap MenuResurrection.ButtonSaveMe", "wait 0.5");
            Assert.True(World.Showing<MenuPlay>());
        }
        Assert.Equal(new[] { "1", "2", "4" }, costs);
        Assert.Equal(3, PlayerData.Gems);
        World.Run("crash");
        // The fourth revive would cost 8 gems, more than the 3 left, so the countdown is left to
        // run out.
        Assert.Equal("8", revive.GemsCostTextFront.text);
        World.Run("wait 4");
        PlayAgain();
        World.Run("crash");
        // After a new run the revive cost has gone back to 1.
        Assert.Equal("1", revive.GemsCostTextFront.text);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void ReviveCountdownPausesWhileTheGemPopupOrADialogShows()
    {
        // With AwardedSaveMe set and no gems, Save Me opens the not-enough-gems popup on top of
        // the revive screen instead of paying.
        World.StartMain(Saved(Veteran.Concat(new object[] { "AwardedSaveMe", 1 }).ToArray()));
        StartRun();
        MenuResurrection revive = World.Find<MenuResurrection>();
        World.Run("crash", "wait 0.5", "tap MenuResurrection.ButtonSaveMe", "wait 5");
        Assert.True(World.Showing<MenuNotEnoughGems>() && World.Showing<MenuResurrection>());
        // While the gem popup shows, the revive's scaled content is hidden, and the 5 s wait does
        // not use up the 3 s countdown.
        Assert.False(revive.ScaleParent.activeSelf);
        // Back resumes the countdown. Half a second was spent before the tap, so 2 s later the
        // countdown is still running, and 1.5 s more finishes it.
        World.Run("back", "wait 2");
        Assert.True(World.Showing<MenuResurrection>() && revive.ScaleParent.activeSelf);
        World.Run("wait 1.5");
        Assert.True(World.Showing<MenuDeath>());

        PlayAgain();
        World.Run("crash", "wait 0.5");
        // Any message box pauses the countdown the same way; the callback does nothing.
        AVMsgBox.Show("Wait", "A dialog", AVMsgBoxType.OK, _ => { });
        World.Run("wait 5");
        Assert.True(World.Showing<MenuResurrection>());
        World.Run("tap AVMsgBox.OkButton", "wait 2");
        Assert.True(World.Showing<MenuResurrection>());
        World.Run("wait 1.5");
        Assert.True(World.Showing<MenuDeath>());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void DeathScreenAdsFollowTheRunCountAndTheTwoMinuteCatch()
    {
        // The later SavedNumberOfRuns of 10 overrides Veteran's 1, which sets where the run count
        // starts for the ad schedule.
        World.StartMain(Saved(Veteran.Concat(new object[] { "SavedNumberOfRuns", 10 }).ToArray()));
        MenuDeath death = World.Find<MenuDeath>();
        var shown = new List<string>();
        for (int run = 1; run <= 9; run++)
        {
            if (run == 1)
                StartRun();
            else
                PlayAgain();
            // Before the ninth run two minutes pass with no ad.
            if (run == 9)
                World.Run("wait 120");
            // Both counters are read before each death, so a change shows which prompt that death
            // brought.
            int interstitials = AVAdMobManager.Instance.InterstitialsShown;
            bool rated = AVRateMe.Shown;
            Die();
            // Each death is labelled by the first thing seen, in this order: the rate-me prompt,
            // an interstitial ad, the house ad, or nothing.
            shown.Add(AVRateMe.Shown != rated ? "rate" : AVAdMobManager.Instance.InterstitialsShown > interstitials ? "ad"
                : death.houseAd.AdHolder.activeSelf ? "house" : "-");
        }
        // Run 9 gets an ad after the two-minute wait.
        Assert.Equal(new[] { "rate", "ad", "-", "house", "-", "ad", "-", "ad", "ad" }, shown);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void DeathScreenVideosThousandCoinsOncePerTwoMinutesAndGemVideoByRunCoins()
    {
        // A run with 50 coins offers the gem video rather than the coin doubler.
        World.StartMain(Saved(Veteran));
        StartRun();
        GameData.AddCoinsToRun(50);
        Die();
        World.Run("wait 3");
        MenuDeath death = World.Find<MenuDeath>();
        Assert.True(death.GemVideoButton.gameObject.activeSelf);
        Assert.False(death.DoubleCoinButton.gameObject.activeSelf);
        Assert.Contains("You earned 1 Gem(s)!", World.Run("tap MenuDeath.GemVideoButton"));
        Assert.Equal("1", death.TotalGems.text);
        World.Run("tap AVMsgBox.OkButton");

        // A thousand-coins video adds 1,000 to the 50 from the run. The label then counts down
        // from two minutes, so a tenth of a second later it reads 00:01:5x.
        Assert.Contains("You earned 1000 Coin(s)!", World.Run("tap MenuDeath.ThousandCoinsButton", "wait 0.1"));
        Assert.Equal(1050, PlayerData.Coins);
        Assert.StartsWith("00:01:5", death.TimeRemainingLabel.text);
        // A tap during the cooldown pays nothing.
        World.Run("tap AVMsgBox.OkButton", "tap MenuDeath.ThousandCoinsButton");
        Assert.Equal(1050, PlayerData.Coins);
        // The two minutes are of the clock: move the reset time instead of waiting.
        MenuDeath.VideoResetTime = DateTime.Now.AddSeconds(-1);
        World.Run("wait 0.1", "tap MenuDeath.ThousandCoinsButton");
        Assert.Equal(2050, PlayerData.Coins);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void SkippingAMissionCostsCoinsAfterYesOffersTheShopWhenShortAndNoChangesNothing()
    {
        // Three thousand coins cover one 2,500-coin skip but not a second one.
        World.StartMain(Saved(Veteran.Concat(new object[] { "Coins", 3000 }).ToArray()));
        StartRun();
        Die();
        World.Run("wait 3");
        MenuDeath death = World.Find<MenuDeath>();
        // Slot 1 on the death screen holds the helmet mission, OneStarMissions[1].
        Mission helmet = Mission.OneStarMissions[1];

        // The skip button asks first. No leaves both the mission progress and the coins unchanged.
        Assert.Contains("skip this mission for 2500 Coins?", World.Run("tap MenuDeath.MissionTabs[1].SkipMissionButton"));
        World.Run("tap AVMsgBox.NoButton");
        Assert.Equal(0, helmet.Progress);
        Assert.Equal(3000, PlayerData.Coins);

        // Yes marks the mission skipped, fills its progress to the goal and takes 2,500 coins,
        // leaving 500 as both the balance and the label.
        World.Run("tap MenuDeath.MissionTabs[1].SkipMissionButton", "tap AVMsgBox.YesButton");
        Assert.True(helmet.Skip);
        Assert.Equal(helmet.Goal, helmet.Progress);
        Assert.Equal(500, PlayerData.Coins);
        Assert.Equal("500", death.TotalCoins.text);
        Assert.Equal("COMPLETE!", death.MissionTabs[1].ProgressText.text);
        // About a second after COMPLETE! shows, the slot moves on to the next unused mission.
        World.Run("wait 1.1");
        Assert.Equal("Buy an item in the shop", death.MissionTabs[1].DescriptionText.text);

        World.Run("tap MenuDeath.MissionTabs[0].SkipMissionButton");
        // With 500 coins, confirming a 2,500-coin skip shows the shortfall message instead, and
        // the mission keeps no progress.
        Assert.Contains("NOT ENOUGH COINS!", World.Run("tap AVMsgBox.YesButton"));
        Assert.Equal(0, Mission.OneStarMissions[0].Progress);
        // Confirming the shortfall message opens the shop at the coin scroll position of 0.7.
        World.Run("tap AVMsgBox.YesButton", "wait 0.5");
        Assert.True(World.Showing<MenuShop>());
        Assert.Equal(0.7f, World.Find<MenuShop>().InAppScrollArea.Value);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void MissionsAdvanceToTheNextUnusedOneAndEveryThreeStarsRaiseTheRank()
    {
        // The mission rules are tested directly after a reset, with no scene running.
        World.Reset();
        Mission.AddProgressToMissions(MissionType.PlayRuns, 5);
        Mission.AddProgressToMissions(MissionType.ScorePoints, 10000);
        // Five runs count only up to mission 2's goal of 3. Mission 4 gains nothing from either
        // call.
        Assert.Equal(3, Mission.OneStarMissions[2].Progress);
        Assert.Equal(0, Mission.OneStarMissions[4].Progress);

        // Mission 2 is complete, so slot C moves to 3, the next unused mission, and one star is
        // earned in rank 0.
        Mission.UpdateCurrentMissionSet();
        Assert.Equal(new[] { 0, 1, 3 }, new[] { Mission.CurrentMissionA, Mission.CurrentMissionB, Mission.CurrentMissionC });
        Assert.Equal(0, Mission.CurrentRank);
        Assert.Equal(1, Mission.StarsInRank);

        Mission.AddProgressToMissions(MissionType.CollectCoins, 500);
        Mission.AddProgressToMissions(MissionType.UseHelmet, 1);
        Mission.UpdateCurrentMissionSet();
        // Missions 0 and 1 are done, so slots A and B move to 4 and 5. Three stars raise the rank
        // to 1, reset the star count and raise the score multiplier to 2.
        Assert.Equal(new[] { 4, 5, 3 }, new[] { Mission.CurrentMissionA, Mission.CurrentMissionB, Mission.CurrentMissionC });
        Assert.Equal(1, Mission.CurrentRank);
        Assert.Equal(0, Mission.StarsInRank);
        Assert.Equal(2, GameData.ScoreMultiplier);

        // The last mission, once done, stays in its slot.
        Mission.CurrentMissionC = 13;
        // Slot C is set to mission 13 and given progress for points scored before the set is
        // updated.
        Mission.AddProgressToMissions(MissionType.ScorePoints, 100000);
        Mission.UpdateCurrentMissionSet();
        Assert.Equal(13, Mission.CurrentMissionC);
    }

    [Fact]
    public void DailyWordResetsOnANewDayAndAMissedDayRestartsTheRunOfDays()
    {
        // The saved word from yesterday is fully spelled, and six days are complete.
        World.StartMain(Saved("DailyTaskDate", Today(-1), "DailyTaskWord", "JUMP", "DailyTaskProgress", "JUMP", "DailyTaskDays", 6));
        DailyTaskManager daily = DailyTaskManager.Manager;
        // Starting on a new day raises the saved count to 7. GetDaysCompleted still reports 6,
        // progress is cleared and a new word is available.
        Assert.Equal(7, PlayerPrefs.GetInt("DailyTaskDays"));
        Assert.Equal(6, daily.GetDaysCompleted());
        Assert.Equal("", daily.GetCurrentProgress());
        Assert.True(daily.WordAvailable);

        // Checking again on the same day leaves the saved progress alone.
        PlayerPrefs.SetString("DailyTaskProgress", "CO");
        daily.CheckForWordReset();
        Assert.Equal("CO", daily.GetCurrentProgress());

        // A missed day restarts the run of days.
        PlayerPrefs.SetString("DailyTaskDate", Today(-2));
        // The date is two days back and the word is complete, so the check resets the completed
        // days to 0 and saves today as the new date.
        PlayerPrefs.SetString("DailyTaskProgress", daily.GetCurrentWord());
        PlayerPrefs.SetInt("DailyTaskDays", 2);
        daily.CheckForWordReset();
        Assert.Equal(0, daily.GetDaysCompleted());
        Assert.Equal(Today(), PlayerPrefs.GetString("DailyTaskDate"));
        Assert.Empty(World.Exceptions());
    }
}
