/*
 * Drives the main menu and the character select through World.Run commands ("tap Menu.Member",
 * "back", "wait n"), then reads the shown menus, the live GameData and PlayerData values, and the
 * saved PlayerPrefs file. Seeds passed to World.StartMain are written before the menu starts,
 * which sets the owned items, the coins and the run count. OpenCharacters seeds one saved run so
 * every main menu button exists, then opens the character select.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Searches inactive menus as well and keeps only those whose panel is showing, so the result
    /// lists exactly the menus on screen.
    /// </summary>
    static string[] Shown() =>
        GameScene.Root.GetComponentsInChildren<IMenu>(true).Where(m => m.IsPanelShowing()).Select(m => m.name).ToArray();

    /// <summary>The main menu with every button (a run is saved), then the character select open.</summary>
    static MenuCharacterSelect OpenCharacters(Action seed = null)
    {
        // One saved run brings in the full set of main menu buttons. The caller's seed runs after
        // it.
        World.StartMain(_ => { PlayerPrefs.SetInt("SavedNumberOfRuns", 1); seed?.Invoke(); });
        // The wait lets the menu transition finish before the select screen is looked up.
        World.Run("tap MenuMain2.Characters", "wait 1");
        return World.Find<MenuCharacterSelect>();
    }

    /// <summary>
    /// The preview is an instantiated child of the menu, named after the prefab with the "(Clone)"
    /// suffix.
    /// </summary>
    static bool Preview(MenuCharacterSelect menu, string name) =>
        menu.transform.Cast<Transform>().Any(t => t.name == name + "(Clone)");

    [Fact]
    public void MainMenuButtonsOpenTheirScreensAndBackAsksBeforeQuitting()
    {
        World.StartMain(_ => PlayerPrefs.SetInt("SavedNumberOfRuns", 1));
        Assert.False(World.Find<MenuMain2>().ResourcePackButton.gameObject.activeSelf);
        string[,] screens =
        {
            { "Settings", "MenuOptions" }, { "Daily", "MenuMissions" }, { "Friends", "MenuFacebookPopupMainMenu" },
            { "Characters", "MenuCharacterSelect" }, { "Shop", "MenuShop" }, { "MysteryCards", "MenuMysteryCardPopup" },
            { "WhatsNewButton", "MenuSantaPopup" }
        };
        // Each button must open exactly one screen, and back must return to the main menu alone.
        for (int i = 0; i < screens.GetLength(0); i++)
        {
            World.Run("tap MenuMain2." + screens[i, 0], "wait 1");
            Assert.Equal(new[] { screens[i, 1] }, Shown());
            World.Run("back", "wait 1");
            Assert.Equal(new[] { "MenuMain2" }, Shown());
        }
        // After the round trips, Tap To Play is back at full alpha.
        Assert.Equal(1f, World.Find<MenuMain2>().TapToPlayObject.GetComponent<TweenAlpha>().alpha);

        // Back on the main menu asks before quitting. No keeps the game running, and Yes requests
        // a quit.
        Assert.Contains("dialog: Title: Are You Sure? | Message: Silly still needs your help!", World.Run("back"));
        World.Run("tap AVMsgBox.NoButton", "wait 1");
        Assert.False(EngineHost.QuitRequested);
        World.Run("back", "tap AVMsgBox.YesButton", "wait 1");
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void FreeStuffVideoGivesAGemThatOutlastsARestart()
    {
        string folder = World.StartMain(_ => PlayerPrefs.SetInt("SavedNumberOfRuns", 1));
        // The video reward is granted at once and is shown in a message box.
        Assert.Contains("You earned 1 Gem(s)!", World.Run("tap MenuMain2.FreeStuff"));
        Assert.Equal(1, GameData.GemsToSpend);
        Assert.Equal(1, PlayerData.Gems);
        World.Run("tap AVMsgBox.OkButton", "back", "tap AVMsgBox.YesButton", "wait 1");
        Assert.Empty(World.Exceptions());

        // Resetting onto the same folder and rebuilding the menu proves that the gem was saved.
        World.Reset(folder);
        GameScene.BuildMain();
        EngineHost.RunSeconds(7f);
        Assert.Equal(1, GameData.GemsToSpend);
    }

    [Fact]
    public void ChoosingAnOwnedRiderAndBoardEquipsThemWithTicks()
    {
        MenuCharacterSelect menu = OpenCharacters(() =>
        {
            PlayerData.SetIntSecure("SkinPirateUnlocked", 1);
            PlayerData.SetIntSecure("BikeGirlUnlocked", 1);
        });
        // The seeded board "BikeGirlUnlocked" is not equipped. The default rider is equipped and
        // previewed from the start.
        Assert.True(menu.EquippedObject.activeSelf);
        Assert.True(Preview(menu, "SausageBoy"));
        Assert.True(menu.OutfitsPadlocks[1].activeSelf);
        // Costume 1's padlock goes away only once its key is set and the rider is tapped again to
        // refresh the outfits.
        PlayerData.SetIntSecure("SkinBoyUnlocked1", 1);
        World.Run("tap MenuCharacterSelect.CharacterDataArray[0].CharacterButton");
        Assert.False(menu.OutfitsPadlocks[1].activeSelf);

        // Selecting a rider swaps the preview, and Equip appears because the seeded pirate is
        // owned.
        World.Run("tap MenuCharacterSelect.CharacterDataArray[1].CharacterButton");
        Assert.Equal("Pirate", menu.SelectedName.text);
        Assert.Equal("Equip", menu.EquipText.text);
        Assert.True(Preview(menu, "SausagePirate") && !Preview(menu, "SausageBoy"));
        Assert.True(menu.Outfits[0].IsOn);
        Assert.False(menu.Outfits[1].gameObject.activeSelf);
        World.Run("tap MenuCharacterSelect.EquipButton");
        Assert.Equal(1, PlayerData.CharacterSelected);
        Assert.True(menu.EquippedObject.activeSelf);
        Assert.True(menu.CharacterDataArray[1].GreenTick.gameObject.activeSelf);
        Assert.False(menu.CharacterDataArray[0].GreenTick.gameObject.activeSelf);

        World.Run("tap MenuCharacterSelect.Bikes", "tap MenuCharacterSelect.BikeDataArray[2].BikeButton");
        Assert.Equal("Sugar", menu.SelectedName.text);
        Assert.True(menu.BikeDataArray[2].GreyTick.gameObject.activeSelf);
        World.Run("tap MenuCharacterSelect.EquipButton");
        // Equipping board 2 also sets the glider selection to 1.
        Assert.Equal(2, PlayerData.BikeSelected);
        Assert.Equal(1, PlayerData.GliderSelected);
        Assert.True(menu.BikeDataArray[2].GreenTick.gameObject.activeSelf);
        Assert.False(menu.BikeDataArray[0].GreenTick.gameObject.activeSelf);

        // The starting rider and board are owned: taking them back costs nothing.
        World.Run("tap MenuCharacterSelect.BikeDataArray[0].BikeButton", "tap MenuCharacterSelect.EquipButton");
        World.Run("tap MenuCharacterSelect.Characters", "tap MenuCharacterSelect.CharacterDataArray[0].CharacterButton", "tap MenuCharacterSelect.EquipButton");
        Assert.Equal(0, PlayerData.BikeSelected);
        Assert.Equal(0, PlayerData.CharacterSelected);
        // Equipping owned starting items leaves the coin balance at 0.
        Assert.Equal(0, GameData.CoinsToSpend);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void BuyingARiderAndABoardTakesTheirCoinsAndSelectsThem()
    {
        MenuCharacterSelect menu = OpenCharacters(() => PlayerPrefs.SetInt("Coins", 200000));
        World.Run("tap MenuCharacterSelect.CharacterDataArray[1].CharacterButton");
        // The seeded 200000 coins cover the 150,000 price, leaving 50000.
        Assert.Equal("150,000", menu.PriceOrEquipped.text);
        Assert.True(menu.PriceCoin.activeSelf && !menu.PriceGem.activeSelf);
        World.Run("tap MenuCharacterSelect.EquipButton");
        Assert.Equal(50000, GameData.CoinsToSpend);
        Assert.Equal(50000, PlayerData.Coins);
        Assert.Equal("50,000", menu.CoinsText.text);
        Assert.True(CharacterData.Sausage_Pirate.IsUnlocked(0));
        Assert.True(menu.EquippedObject.activeSelf);
        // The save file stores each key as name, type and value separated by tabs, so the
        // selection is on disk.
        Assert.Contains("CharacterSelected\ti\t1", File.ReadAllText(Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt")));

        World.Run("tap MenuCharacterSelect.Bikes");
        // Switching to the board tab first selects the equipped board.
        Assert.Equal("Burst", menu.SelectedName.text);
        Assert.True(menu.EquippedObject.activeSelf);
        World.Run("tap MenuCharacterSelect.BikeDataArray[2].BikeButton");
        Assert.Equal("10,000", menu.PriceOrEquipped.text);
        World.Run("tap MenuCharacterSelect.EquipButton");
        // The 10,000 board takes the balance from 50000 down to 40000.
        Assert.Equal(40000, PlayerData.Coins);
        Assert.Equal(2, PlayerData.BikeSelected);
        Assert.True(HoverboardData.SkaterGirlHoverboard.IsUnlocked);
        Assert.True(menu.BikeDataArray[2].GreyTick.gameObject.activeSelf);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void TokenRidersShowTheirTokensAndOpenTheMysteryCardPopup()
    {
        MenuCharacterSelect menu = OpenCharacters(() =>
        {
            PlayerPrefs.SetInt("ZombieTokens", 3);
            PlayerPrefs.SetInt("NurseTokens", 5);
            PlayerPrefs.SetInt("HeroTokens", 9);
        });
        // Each tuple holds a rider index, its token count out of 10, and the token sprite that
        // must show.
        var riders = new[] { (2, "3/10", menu.EricaTokenSprite), (3, "5/10", menu.BubblesTokenSprite), (4, "9/10", menu.CoreyTokenSprite) };
        foreach (var (id, tokens, sprite) in riders)
        {
            World.Run("tap MenuCharacterSelect.CharacterDataArray[" + id + "].CharacterButton");
            Assert.Equal(tokens, menu.EquipText.text);
            Assert.True(sprite.activeSelf && menu.MysteryCardIconSprite.activeSelf);
        }
        // Equip on a token rider opens the mystery card popup and does not select the rider.
        World.Run("tap MenuCharacterSelect.EquipButton");
        Assert.Equal(new[] { "MenuMysteryCardPopup" }, Shown());
        Assert.Equal(0, PlayerData.CharacterSelected);

        // The popup's video shows a card: one token more for a locked token rider, saved.
        World.Run("tap MenuMysteryCardPopup.VideoButton");
        Assert.Equal(new[] { "MenuMysteryCard" }, Shown());
        // The seeded tokens sum to 3 + 5 + 9 = 17. The card adds one, which gives 18 across the
        // saved token keys.
        Assert.Equal(18, File.ReadAllLines(Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt"))
            .Where(l => l.Contains("Tokens\ti\t")).Sum(l => int.Parse(l.Split('\t')[2])));
        World.Run("tap MenuMysteryCard.CloseButton");
        Assert.Equal(new[] { "MenuMysteryCardPopup" }, Shown());
        World.Run("tap MenuMysteryCardPopup.CloseButton");
        Assert.Equal(new[] { "MenuCharacterSelect" }, Shown());
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void TapToPlayClearsTheMenusResetsTheRunAndCountsIt()
    {
        // The seed of 4 runs must become 5 after a single start.
        World.StartMain(_ => PlayerPrefs.SetInt("SavedNumberOfRuns", 4));
        GameData.ScoreThisRun = 900;
        GameData.DistanceThisRun = 300;
        GameData.CoinsCollectedOnRun = 30;
        GameData.CoinHUDString = "30";
        GameData.HitHighscore = true;
        // A double tap starts one run.
        World.Run("tap MenuMain2.TapToPlay", "tap MenuMain2.TapToPlay", "wait 1");
        Assert.Equal(new[] { "MenuPlay" }, Shown());
        Assert.Equal(GameState.Playing, GameData.GameState);
        // Starting resets the run's score, distance, coins, HUD text and highscore flag.
        Assert.Equal(0, GameData.ScoreThisRun + GameData.DistanceThisRun + GameData.CoinsCollectedOnRun);
        Assert.Equal("0", GameData.CoinHUDString);
        Assert.False(GameData.HitHighscore);
        Assert.Equal(5, GameData.SavedNumberOfRuns);
        Assert.Empty(World.Exceptions());
        // The play menu is the only one left: popping it pops the last menu.
        NMenuManager.Manager.PopMenu();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void PriceSignPicksCoinsOrGems()
    {
        // The price is restored in finally because the catalogue entry is shared by the other
        // tests.
        int price = HoverboardData.SkaterGirlHoverboard.Price;
        try
        {
            // A negative price is shown as its absolute value with the gem sign: -50 becomes "50"
            // gems.
            HoverboardData.SkaterGirlHoverboard.Price = -50;
            MenuCharacterSelect menu = OpenCharacters(() => { PlayerPrefs.SetInt("Coins", 100000); PlayerPrefs.SetInt("Gems", 49); });
            World.Run("tap MenuCharacterSelect.Bikes", "tap MenuCharacterSelect.BikeDataArray[1].BikeButton");
            Assert.Equal("75,000", menu.PriceOrEquipped.text);
            Assert.True(menu.PriceCoin.activeSelf && !menu.PriceGem.activeSelf);

            World.Run("tap MenuCharacterSelect.BikeDataArray[2].BikeButton");
            Assert.Equal("50", menu.PriceOrEquipped2.text);
            Assert.True(menu.PriceGem.activeSelf && !menu.PriceCoin.activeSelf);
            // 49 gems fall short, so the board stays locked. With 50 it unlocks, the gems go to 0
            // and the coins are left alone.
            World.Run("tap MenuCharacterSelect.EquipButton");
            Assert.False(HoverboardData.SkaterGirlHoverboard.IsUnlocked);
            GameData.GemsToSpend = 50;
            World.Run("tap MenuCharacterSelect.EquipButton");
            Assert.True(HoverboardData.SkaterGirlHoverboard.IsUnlocked);
            Assert.Equal(0, PlayerData.Gems);
            Assert.Equal(100000, PlayerData.Coins);
            Assert.Empty(World.Exceptions());
        }
        finally
        {
            HoverboardData.SkaterGirlHoverboard.Price = price;
        }
    }

    [Fact]
    public void EquipEquipsOwnedButATapAgainNeverBuysAndShortCoinsOpenThePopup()
    {
        OpenCharacters(() => PlayerData.SetIntSecure("BikeGirlUnlocked", 1));
        // With no coins, Equip on the pirate opens the shortfall popup over the select screen. The
        // shortfall is 150,000 minus 0.
        World.Run("tap MenuCharacterSelect.CharacterDataArray[1].CharacterButton", "tap MenuCharacterSelect.EquipButton");
        Assert.Equal(new[] { "MenuCharacterSelect", "MenuNotEnoughCoins" }, Shown());
        Assert.Equal("You Need 150,000 More Coins", World.Find<MenuNotEnoughCoins>().NeedMore.text);
        Assert.Equal(0, PlayerData.CharacterSelected);
        // Tapping the rider again after closing the popup does not reopen it or buy anything.
        World.Run("back", "tap MenuCharacterSelect.CharacterDataArray[1].CharacterButton");
        Assert.Equal(new[] { "MenuCharacterSelect" }, Shown());

        // A second tap on an owned board equips it.
        World.Run("tap MenuCharacterSelect.Bikes", "tap MenuCharacterSelect.BikeDataArray[2].BikeButton",
            "tap MenuCharacterSelect.BikeDataArray[2].BikeButton");
        Assert.Equal(2, PlayerData.BikeSelected);
        // Board 3 is 30,000 short with 0 coins, so the selection stays at board 2.
        World.Run("tap MenuCharacterSelect.BikeDataArray[3].BikeButton", "tap MenuCharacterSelect.EquipButton");
        Assert.Equal("You Need 30,000 More Coins", World.Find<MenuNotEnoughCoins>().NeedMore.text);
        Assert.Equal(2, PlayerData.BikeSelected);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void CharacterSelectPlayEquipsThePreviewFirstThenRunsWithIt()
    {
        OpenCharacters(() =>
        {
            PlayerData.SetIntSecure("SkinPirateUnlocked", 1);
            PlayerData.SetIntSecure("BikeGirlUnlocked", 1);
        });
        // Play with an owned rider in preview equips it and stays on the screen without counting a
        // run.
        World.Run("tap MenuCharacterSelect.CharacterDataArray[1].CharacterButton", "tap MenuCharacterSelect.Play");
        Assert.Equal(1, PlayerData.CharacterSelected);
        World.Run("tap MenuCharacterSelect.Bikes", "tap MenuCharacterSelect.BikeDataArray[2].BikeButton", "tap MenuCharacterSelect.Play");
        Assert.Equal(2, PlayerData.BikeSelected);
        Assert.Equal(new[] { "MenuCharacterSelect" }, Shown());
        Assert.Equal(1, GameData.SavedNumberOfRuns);

        // Play with nothing new to equip starts the run with the equipped rider and board, and
        // counts the run.
        World.Run("tap MenuCharacterSelect.Play");
        Assert.Equal(new[] { "MenuPlay" }, Shown());
        Assert.Equal(1, GameData.CharacterUsedOnRun);
        Assert.Equal(2, GameData.BikeUsedOnRun);
        Assert.Equal(2, GameData.SavedNumberOfRuns);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void FreeStuffShowsOnlyWhileTheDailyVideoLimitAllows()
    {
        string today = DateTime.Today.ToString("yyyy-MM-dd");
        // Five videos logged for today hide Free Stuff, and it stays hidden after a trip to
        // Settings.
        World.StartMain(_ => { PlayerPrefs.SetInt("GemVideosToday", 5); PlayerPrefs.SetString("GemVideoDate", today); });
        Assert.False(World.Find<MenuMain2>().FreeStuff.gameObject.activeSelf);
        World.Run("tap MenuMain2.Settings", "wait 1", "back", "wait 1");
        Assert.False(World.Find<MenuMain2>().FreeStuff.gameObject.activeSelf);
        // The same count under an earlier date no longer limits, so Free Stuff shows again.
        World.StartMain(_ => { PlayerPrefs.SetInt("GemVideosToday", 5); PlayerPrefs.SetString("GemVideoDate", "2000-01-01"); });
        Assert.True(World.Find<MenuMain2>().FreeStuff.gameObject.activeSelf);
        Assert.Empty(World.Exceptions());
    }
}
