/*
 * Builds each scene in code, with Root as the shared parent: Begin replaces Root with a new
 * inactive object, and every Obj, Menu and Put call until End hangs its object somewhere under the
 * current Root. BuildLoading registers BuildMain with EngineHost under the level name "main". Each
 * menu builder makes the menu on its own object and uses Put, Row and Text to set the menu's
 * public fields by reflection to new child objects, placed by local offsets. End then hands every
 * component to EngineHost.Fill and activates Root, so the builders must all run between one Begin
 * and its End.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the two scenes as the engine would load them: a root made inactive first, every object
/// built under it (data values and shared references set, then the rest filled with blank
/// objects), then the root activated so Awake/OnEnable run, and Start in the first frame.
/// Buttons sit at their home positions inside the visible area (Commands.OnScreen).
/// </summary>
public static class GameScene
{
    /// <summary>The root object of the scene built last.</summary>
    public static GameObject Root { get; private set; }

    public static void BuildLoading()
    {
        // Registered before End activates the loading scene, so the builder for "main" is in place
        // before any of that scene's code runs.
        EngineHost.RegisterLevel("main", BuildMain);
        Begin("loading");
        // Program finds this component by type; its other references are left for End to fill.
        Obj("LoadGame", Root).AddComponent<LoadGame>();
        End();
    }

    public static void BuildMain()
    {
        // Begin replaces Root, so everything below is parented under the new main root rather than
        // the loading one.
        Begin("main");
        GameObject camera = Obj("Camera", Root);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        Obj("AudioManager", Root).AddComponent<AudioManager>();
        Obj("GameAudioController", Root).AddComponent<GameAudioController>();
        Obj("PoolingManager", Root).AddComponent<PoolingManager>();
        // This one manager instance is handed to the character select, death and high-score menus,
        // so they all share it.
        BMXCharaceBikeManager bikes = Obj("BMXCharaceBikeManager", Root).AddComponent<BMXCharaceBikeManager>();
        Obj("csGranRun", Root).AddComponent<csGranRun>();
        Obj("GamePlayer", Root).AddComponent<GamePlayer>();
        GameCoinManager coins = Obj("GameCoinManager", Root).AddComponent<GameCoinManager>();
        // The prefab is a child of the coin manager that carries a Coin component.
        coins.CoinPrefab = Obj("CoinPrefab", coins.gameObject);
        coins.CoinPrefab.AddComponent<Coin>();
        // Inactive itself, so it stays inactive when End activates the root around it.
        coins.CoinPrefab.SetActive(false);
        Obj("AnimationSpeedController", Root).AddComponent<AnimationSpeedController>();
        Obj("DailyTaskManager", Root).AddComponent<DailyTaskManager>();
        Obj("AVMsgBox", Root).AddComponent<AVMsgBox>();

        // Each builder adds its menu object to Root as it runs, so this list order is also their
        // order among Root's children. MenuMysteryCard gets no fields here and relies on End
        // alone.
        var menus = new List<IMenu>
        {
            MainMenu(), CharacterSelect(bikes), Shop(), Death(bikes), Resurrection(), HighScore(bikes), Options(),
            DailyTask(), Missions(), FreeCoinGem(), FreeGemsInfoPanel(), GetJar(), NotEnoughCoins(), NotEnoughGems(), Play(),
            Popup<MenuFacebookPopup>("CloseButton", "ConnectButton"),
            Popup<MenuFacebookPopupMainMenu>("CloseButton", "ConnectButton"),
            Popup<MenuSantaPopup>("CloseButton", "BuyButton", "PriceFront", "PriceBack", "BoxAmountFront", "BoxAmountBack", "TimeRemainFront", "TimeRemainBack"),
            Popup<MenuDaredevilPopup>("CloseButton", "BuyButton", "PriceFront", "PriceBack"),
            Menu<MenuMysteryCard>(), MysteryCardPopup()
        };
        // The manager holds each menu in the slot of its type; added last, its Start runs after
        // the menus' Starts.
        NMenuManager manager = Obj("NMenuManager", Root).AddComponent<NMenuManager>();
        // Each public NMenuManager field typed as an IMenu gets the menu whose runtime type is
        // exactly that field type. A field with no such menu gets null from Find and is left for
        // End's Fill.
        foreach (FieldInfo slot in typeof(NMenuManager).GetFields())
            if (typeof(IMenu).IsAssignableFrom(slot.FieldType))
                slot.SetValue(manager, menus.Find(menu => menu.GetType() == slot.FieldType));
        End();
    }

    static MenuMain2 MainMenu()
    {
        // Each button's home: RightOffset (+3 x) from x >= 0, UpOffset (+5 y) from y >= 0 and
        // DownOffset (-5 y) from y <= 0 all leave the visible area. The captions are the art's,
        // as texts the screen command prints.
        MenuMain2 m = Menu<MenuMain2>();
        // The inner Put makes the holder at its home, for example TapToPlayObject at (0, -1); the
        // outer Put makes the button at the holder's origin, so both share that world position,
        // and Text adds the caption to the button. Settings at (-2, 4) passes OnScreen because 2
        // <= 2.5 and 4 <= 4.5; after UpOffset it would sit at y 9 and fail.
        Text(Put(m, "TapToPlay", Put(m, "TapToPlayObject", m.gameObject, 0f, -1f)), "Tap To Play");
        Text(Put(m, "Settings", Put(m, "SettingsObject", m.gameObject, -2f, 4f)), "Settings");
        Text(Put(m, "Daily", Put(m, "DailyObject", m.gameObject, -1.5f, -3.5f)), "Daily");
        Text(Put(m, "Friends", Put(m, "FriendsObject", m.gameObject, -0.5f, -3.5f)), "Friends");
        Text(Put(m, "Characters", Put(m, "CharactersObject", m.gameObject, 0.5f, -3.5f)), "Characters");
        Text(Put(m, "Shop", Put(m, "ShopObject", m.gameObject, 1.5f, -3.5f)), "Shop");
        // The front and back parts are children of the FreeStuff button, not of its holder, so
        // they move and hide with the button.
        GameObject free = Put(m, "FreeStuff", Put(m, "FreeButtonObject", m.gameObject, 2f, 2f));
        Text(free, "Free Stuff");
        Put(m, "FreeStuffFront", free);
        Put(m, "FreeStuffBack", free);
        Text(Put(m, "RobotButton", Put(m, "RobotButtonObject", m.gameObject, 2f, 1f)), "Robot");
        // These three buttons have no holder object and sit directly on the menu.
        Text(Put(m, "MysteryCards", m.gameObject, 2f, 0f), "Mystery Cards");
        Text(Put(m, "WhatsNewButton", m.gameObject, 2f, 3f), "What's New");
        Text(Put(m, "ResourcePackButton", m.gameObject, -1f, 3f), "Resource Pack");
        Put(m, "PaintSplat", Put(m, "PaintSplatObject", m.gameObject));
        return m;
    }

    static MenuCharacterSelect CharacterSelect(BMXCharaceBikeManager bikes)
    {
        MenuCharacterSelect m = Menu<MenuCharacterSelect>();
        m.CharacterBikeManager = bikes;
        // Both scrolls sit at (0, -2). Rider i sits at x -1.75 + 0.5i, from -1.75 for i = 0 to
        // 1.75 for i = 7, so each row passes OnScreen's 2.5 limit whatever the scroll area shows;
        // boards run from -1 to 1.
        GameObject riders = Put(m, "CharacterScroll", m.gameObject, 0f, -2f);
        m.CharacterDataArray = new MenuCharacterSelect.CharacterSelectCharacterData[8];
        for (int i = 0; i < m.CharacterDataArray.Length; i++)
        {
            // Entry i gets the character whose enum value is i.
            m.CharacterDataArray[i] = new MenuCharacterSelect.CharacterSelectCharacterData { CharacterId = (BMXCharacterBikeIds.Characters)i };
            // The row's object is named after its array slot, such as "CharacterDataArray[3]", and
            // Row puts each still-null component field of the entry on a child of it. Tap then
            // reaches one through "MenuCharacterSelect.CharacterDataArray[3].<field>", indexing
            // the array and reading the field on the entry.
            Row(m.CharacterDataArray[i], Obj("CharacterDataArray[" + i + "]", riders, -1.75f + 0.5f * i, 0f));
        }
        GameObject boards = Put(m, "BikeScroll", m.gameObject, 0f, -2f);
        m.BikeDataArray = new MenuCharacterSelect.CharacterSelectBikeData[5];
        for (int i = 0; i < m.BikeDataArray.Length; i++)
        {
            m.BikeDataArray[i] = new MenuCharacterSelect.CharacterSelectBikeData { BikeId = (BMXCharacterBikeIds.Bikes)i };
            Row(m.BikeDataArray[i], Obj("BikeDataArray[" + i + "]", boards, -1f + 0.5f * i, 0f));
        }
        GameObject equip = Put(m, "EquipObject", m.gameObject);
        Put(m, "EquipText", equip);
        Put(m, "EquipText2", equip);
        GameObject buy = Put(m, "BuyObject", m.gameObject);
        Put(m, "PriceOrEquipped", buy);
        Put(m, "PriceOrEquipped2", buy);
        // The art's icons and word, as texts the screen command prints.
        Text(Put(m, "PriceCoin", buy), "(coin)");
        Text(Put(m, "PriceGem", buy), "(gem)");
        Text(Put(m, "EquippedObject", m.gameObject), "Equipped");
        // One outfit toggle per costume slot the toggle handlers name.
        m.Outfits = new tk2dUIToggleButton[2];
        m.OutfitsPadlocks = new GameObject[2];
        // Slots are 0.3 content units apart: 8 riders and 5 boards with 3 slots in view.
        m.ScrollAreaCharacter = Scroll(m, "ScrollAreaCharacter", 2.4f, 0.9f);
        m.ScrollAreaBike = Scroll(m, "ScrollAreaBike", 1.5f, 0.9f);
        return m;
    }

    static MenuShop Shop()
    {
        MenuShop m = Menu<MenuShop>();
        GameObject powerups = Put(m, "PowerupScroll", m.gameObject);
        // The order of this array sets the index of each consumable's row: rows run from y 3 for
        // Helmet down by 0.75 to 0.75 for MysteryCard.
        MenuShop.ItemType[] consumables = { MenuShop.ItemType.Helmet, MenuShop.ItemType.BonusBlast, MenuShop.ItemType.SuperBoost, MenuShop.ItemType.MysteryCard };
        m.ConsumableItems = new MenuShop.ShopConsumable[consumables.Length];
        for (int i = 0; i < consumables.Length; i++)
        {
            m.ConsumableItems[i] = new MenuShop.ShopConsumable { itemType = consumables[i] };
            Row(m.ConsumableItems[i], Obj("ConsumableItems[" + i + "]", powerups, 0f, 3f - 0.75f * i));
        }
        MenuShop.ItemType[] upgrades = { MenuShop.ItemType.Magnet, MenuShop.ItemType.Glider, MenuShop.ItemType.Double_Jump, MenuShop.ItemType.Score_Doubler };
        m.PowerupItems = new MenuShop.ShopPowerup[upgrades.Length];
        for (int i = 0; i < upgrades.Length; i++)
        {
            // One level pip per price of the upgrade table.
            m.PowerupItems[i] = new MenuShop.ShopPowerup { itemType = upgrades[i], FullLevels = new tk2dSprite[PlayerData.MagnetPrices.Length] };
            Row(m.PowerupItems[i], Obj("PowerupItems[" + i + "]", powerups, 0f, 0f - 0.75f * i));
        }
        // The in-app list: gem packs (positions 0-3 of AVAppConstants.InAppPurchases) at the top,
        // coin packs (4-8) below them.
        GameObject inApps = Put(m, "InAppScroll", m.gameObject);
        // Inactive, so every in-app row fails OnScreen's activeInHierarchy test, and Tap reports
        // it not on screen, until menu code activates InAppScroll.
        inApps.SetActive(false);
        m.InAppItems = new MenuShop.InAppItem[9];
        for (int i = 0; i < m.InAppItems.Length; i++)
        {
            m.InAppItems[i] = new MenuShop.InAppItem { inAppArrayPos = i };
            // Rows sit at y 3.5 - 0.8i, from 3.5 for i = 0 to -2.9 for i = 8, all within the 4.5
            // half height.
            Row(m.InAppItems[i], Obj("InAppItems[" + i + "]", inApps, 0f, 3.5f - 0.8f * i));
        }
        // The resource pack: the product MenuDaredevilPopup sells (in-app position 9).
        m.ResourceItems = new[] { new MenuShop.ResourceItem { inAppArrayPos = 9, CharacterId = BMXCharacterBikeIds.Characters.SAUSAGE_KING } };
        // The resource row hangs under the powerup scroll, not the in-app one, so it is visible
        // while InAppScroll is still inactive.
        Row(m.ResourceItems[0], Obj("ResourceItems[0]", powerups, 0f, -3f));
        // 7.2 equals the 9 in-app rows times their 0.8 spacing; 6 equals the 8 consumable and
        // upgrade rows times their 0.75 spacing.
        m.InAppScrollArea = Scroll(m, "InAppScrollArea", 7.2f, 3f);
        m.PowerupScrollArea = Scroll(m, "PowerupScrollArea", 6f, 3f);
        return m;
    }

    static MenuDeath Death(BMXCharaceBikeManager bikes)
    {
        MenuDeath m = Menu<MenuDeath>();
        m.CharacterBikeManager = bikes;
        // The panels slide in from y 30 and -30 to 0.
        GameObject main = Put(m, "MainPanelParent", m.gameObject);
        foreach (string text in new[] { "ScoreValue", "CoinsValue", "DistanceValue", "TotalCoins", "TotalGems", "CoinButton", "GemButton" })
            Put(m, text, main);
        Put(m, "LocalLeaderboardsTab", main);
        Put(m, "LeaderboardsTab", main);
        // The three mission tabs hang under MissionsTab, at y 1, 0 and -1 from it.
        m.MissionTabs = MissionTabs(Put(m, "MissionsTab", main));
        // All eleven buttons sit at the panel's origin, so each has world position (0, -3) and
        // they all pass OnScreen together.
        GameObject buttons = Put(m, "ButtonPanel", m.gameObject, 0f, -3f);
        foreach (string button in new[] { "HomeButton", "ShopButton", "PlayButton", "CharactersButton", "FreeStuffButton", "MissionsButton", "LocalLeaderboardsButton", "LeaderboardsButton", "ThousandCoinsButton", "DoubleCoinButton", "GemVideoButton" })
            Put(m, button, buttons);
        // Put works on any object with public fields, so the ad parts are set on this plain object
        // while their children hang under the menu.
        m.houseAd = new MenuDeath.HouseAdParts();
        GameObject ad = Put(m.houseAd, "AdHolder", m.gameObject);
        Put(m.houseAd, "AdClick", ad);
        // The ad and close holders start inactive, so AdClick and Close count as off screen until
        // menu code activates them.
        ad.SetActive(false);
        GameObject close = Put(m.houseAd, "CloseHolder", m.gameObject);
        Put(m.houseAd, "Close", close);
        close.SetActive(false);
        return m;
    }

    static MenuResurrection Resurrection()
    {
        MenuResurrection m = Menu<MenuResurrection>();
        GameObject scale = Put(m, "ScaleParent", m.gameObject);
        // GemButton and TutorialButton share the home (0, -1).
        GameObject gem = Put(m, "GemButton", scale, 0f, -1f);
        Put(m, "ButtonSaveMe", gem);
        Put(m, "GemsCostTextFront", gem);
        Put(m, "GemsCostTextBack", gem);
        Put(m, "ButtonTutorial", Put(m, "TutorialButton", scale, 0f, -1f));
        Put(m, "ButtonVideo", Put(m, "VideoButton", scale, 0f, -2f));
        Put(m, "CurrentGems", Put(m, "CurrentGemsObject", scale, 0f, 1f));
        Put(m, "CountdownHand", Put(m, "Countdown", scale));
        return m;
    }

    /// <summary>
    /// Only the bike manager is set; every other field is left to End.
    /// </summary>
    static MenuHighScore HighScore(BMXCharaceBikeManager bikes)
    {
        MenuHighScore m = Menu<MenuHighScore>();
        m.CharacterBikeManager = bikes;
        return m;
    }

    static MenuOptions Options()
    {
        // The holder slides in from 3 to the right of its home at the origin.
        MenuOptions m = Menu<MenuOptions>();
        GameObject holder = Put(m, "Holder", m.gameObject);
        // At the starting x of 3 given above, each child here would sit at x 3, past the 2.5
        // limit, and count as off screen.
        Put(m, "Title", holder, 0f, 3f);
        Put(m, "SoundToggle", Put(m, "Sound", holder, 0f, 2f));
        Put(m, "GooglePlayLoginButton", Put(m, "GooglePlay", holder, 0f, 1f));
        // The login and logout objects share the home (0, 1).
        Put(m, "GooglePlayLogoutButton", Put(m, "GooglePlayLogoutObject", holder, 0f, 1f));
        Put(m, "ContactUI", Put(m, "Contact", holder, 0f, 0f));
        Put(m, "PrivacyPolicyUI", Put(m, "PrivacyPolicy", holder, 0f, -1f));
        Put(m, "VersionNumberText", Put(m, "VersionNumber", holder, 0f, -3f));
        Put(m, "CloseButton", holder, 0f, -2f);
        return m;
    }

    static MenuDailyTask DailyTask()
    {
        // Buttons slide 10 down from their homes, the panel 10 up.
        MenuDailyTask m = Menu<MenuDailyTask>();
        // From their y of -4, a slide of 10 down puts each button at y -14, far off screen.
        Put(m, "BackButton", Put(m, "BackButtonObject", m.gameObject, -2f, -4f));
        Put(m, "MissionsButton", Put(m, "MissionsObject", m.gameObject, -0.5f, -4f));
        Put(m, "DailyTaskButton", Put(m, "DailyTaskObject", m.gameObject, 0.5f, -4f));
        Put(m, "Achievements", Put(m, "AchievementsObject", m.gameObject, 2f, -4f));
        GameObject panel = Put(m, "PanelObject", m.gameObject);
        foreach (string text in new[] { "TimeRemainingLabel", "Prize", "PrizeCoin", "PrizeGem", "DayCompleteHolder" })
            Put(m, text, panel);
        GameObject word = Put(m, "WODHolder", panel, 0f, 2f);
        Put(m, "WOD", word);
        Put(m, "WODOutline", word);
        // Half-size letters: the longest daily words (six letters) fit the visible width.
        m.WOD.scale = m.WODOutline.scale = Vector3.one * 0.5f;
        // One panel per day of PlayerData.DailyRewards.
        m.TaskPanels = new MenuDailyTask.TaskPanel[PlayerData.DailyRewards.Length];
        for (int i = 0; i < m.TaskPanels.Length; i++)
        {
            m.TaskPanels[i] = new MenuDailyTask.TaskPanel();
            // Panel i sits at x -1.5 + 0.5i; i = 8 gives 2.5, still on screen at the edge, and i =
            // 9 would give 3.0 and fail OnScreen.
            Row(m.TaskPanels[i], Obj("TaskPanels[" + i + "]", panel, -1.5f + 0.5f * i, -1f));
        }
        return m;
    }

    static MenuMissions Missions()
    {
        MenuMissions m = Menu<MenuMissions>();
        m.MissionTabs = MissionTabs(m.gameObject);
        return m;
    }

    /// <summary>The tabs of the three current missions.</summary>
    static MissionTabObject[] MissionTabs(GameObject parent)
    {
        // Tab i sits at y 1 - i from its parent and is named after its slot, so tap paths through
        // the MissionTabs array reach it.
        var tabs = new MissionTabObject[3];
        for (int i = 0; i < tabs.Length; i++)
            tabs[i] = Obj("MissionTabs[" + i + "]", parent, 0f, 1f - i).AddComponent<MissionTabObject>();
        return tabs;
    }

    static MenuPlay Play()
    {
        MenuPlay m = Menu<MenuPlay>();
        Put(m, "HelmetTimeText", Put(m, "HelmetPowerup", m.gameObject));
        return m;
    }

    static MenuFreeCoinGem FreeCoinGem()
    {
        MenuFreeCoinGem m = Menu<MenuFreeCoinGem>();
        // The three holders sit at y 1, 0 and -1, each with its button and its front and back
        // reward labels at the holder's origin.
        GameObject facebook = Put(m, "FacebookHolder", m.gameObject, 0f, 1f);
        Put(m, "LikeFacebook", facebook);
        Put(m, "FacebookRewardFront", facebook);
        Put(m, "FacebookRewardBack", facebook);
        GameObject twitter = Put(m, "TwitterHolder", m.gameObject, 0f, 0f);
        Put(m, "LikeTwitter", twitter);
        Put(m, "TwitterRewardFront", twitter);
        Put(m, "TwitterRewardBack", twitter);
        GameObject video = Put(m, "VideoAdHolder", m.gameObject, 0f, -1f);
        Put(m, "WatchVideo", video);
        Put(m, "VideoAdRewardFront", video);
        Put(m, "VideoAdRewardBack", video);
        return m;
    }

    static MenuFreeGemsInfoPanel FreeGemsInfoPanel()
    {
        MenuFreeGemsInfoPanel m = Menu<MenuFreeGemsInfoPanel>();
        Put(m, "ButtonGetFreeGems", Put(m, "ScaleParent", m.gameObject));
        return m;
    }

    static MenuGetJar GetJar()
    {
        // The top and bottom bars slide in from 100 above and below.
        MenuGetJar m = Menu<MenuGetJar>();
        GameObject top = Put(m, "TopAnchorOffsetObject", m.gameObject);
        foreach (string field in new[] { "BackButton", "CurrentCoinsLabel", "CurrentGemsLabel" })
            Put(m, field, top);
        GameObject bottom = Put(m, "BottomAnchorOffsetObject", m.gameObject);
        // All eight offer buttons share the bottom bar's origin.
        foreach (string field in new[] { "OfferAButton", "OfferBButton", "OfferCButton", "OfferDButton", "OfferEButton", "OfferFButton", "OfferGButton", "OfferHButton" })
            Put(m, field, bottom);
        return m;
    }

    static MenuNotEnoughCoins NotEnoughCoins()
    {
        // The coin packs (positions 4-8 of AVAppConstants.InAppPurchases) with their coins.
        MenuNotEnoughCoins m = Menu<MenuNotEnoughCoins>();
        GameObject scale = Put(m, "ScaleParent", m.gameObject);
        int[] rewards = { 7000, 40000, 180000, 495000, 1100000 };
        m.InAppItems = new MenuNotEnoughCoins.InAppItemCoin[rewards.Length];
        for (int i = 0; i < rewards.Length; i++)
        {
            // Item i takes in-app position 4 + i with the matching reward, so position 4 pays 7000
            // and position 8 pays 1100000.
            m.InAppItems[i] = new MenuNotEnoughCoins.InAppItemCoin { inAppArrayPos = 4 + i, rewardAmount = rewards[i] };
            // Row fills only fields typed as a Component, so the GameObject Holder has to be set
            // here before Row runs.
            m.InAppItems[i].Holder = Obj("InAppItems[" + i + "]", scale);
            Row(m.InAppItems[i], m.InAppItems[i].Holder);
        }
        return m;
    }

    static MenuNotEnoughGems NotEnoughGems()
    {
        // The three smallest gem packs, for the revive's few gems.
        MenuNotEnoughGems m = Menu<MenuNotEnoughGems>();
        GameObject scale = Put(m, "ScaleParent", m.gameObject);
        m.InAppItems = new MenuNotEnoughGems.InAppItem[3];
        for (int i = 0; i < 3; i++)
        {
            m.InAppItems[i] = new MenuNotEnoughGems.InAppItem { inAppArrayPos = i };
            GameObject row = Obj("InAppItems[" + i + "]", scale, -1f + i, 0f);
            Row(m.InAppItems[i], row);
            // ButtonBuy1 to ButtonBuy3 are fields of the menu, not of the entry, and hang under
            // row i, with rows at x -1, 0 and 1.
            Put(m, "ButtonBuy" + (i + 1), row);
        }
        return m;
    }

    static MenuMysteryCardPopup MysteryCardPopup()
    {
        MenuMysteryCardPopup m = Menu<MenuMysteryCardPopup>();
        Text(Put(m, "VideoButton", m.gameObject, 0f, 0f), "Video");
        Text(Put(m, "CloseButton", m.gameObject, 0f, -2f), "Close");
        return m;
    }

    /// <summary>A popup that scales in its Holder, with these fields inside the holder.</summary>
    static T Popup<T>(params string[] fields) where T : IMenu
    {
        T m = Menu<T>();
        GameObject holder = Put(m, "Holder", m.gameObject);
        // Each named field hangs under the holder at its origin.
        foreach (string field in fields)
            Put(m, field, holder);
        return m;
    }

    static T Menu<T>() where T : IMenu
    {
        // The object is named after the type, which is the name Commands prints for a showing
        // menu.
        T menu = Obj(typeof(T).Name, Root).AddComponent<T>();
        // Each menu's Panel is its own object, not a separate child.
        menu.Panel = menu.gameObject;
        return menu;
    }

    static tk2dUIScrollableArea Scroll(Component owner, string name, float content, float visible)
    {
        // The area hangs on a new child of the owner's object, at its origin.
        tk2dUIScrollableArea area = Obj(name, owner.gameObject).AddComponent<tk2dUIScrollableArea>();
        area.ContentLength = content;
        area.VisibleAreaLength = visible;
        return area;
    }

    static void Begin(string name)
    {
        Root = new GameObject(name);
        // Inactive from the start, so nothing built under it runs Awake before End. The previous
        // Root is only replaced here, not destroyed.
        Root.SetActive(false);
    }

    /// <summary>
    /// Fills what is still null with blank objects (EngineHost.Fill, the references a scene would
    /// hand in), then activates the scene.
    /// </summary>
    static void End()
    {
        var filled = new HashSet<Component>();
        // Passes repeat until one meets no new component: if Fill adds objects under Root, the
        // next pass fills just their components, and the filled set keeps each component from
        // being filled twice.
        for (bool more = true; more; )
        {
            more = false;
            foreach (Component c in Root.GetComponentsInChildren<Component>(true))
                if (filled.Add(c))
                {
                    more = true;
                    EngineHost.Fill(c);
                }
        }
        // Activated only after every pass, so all references are set before Awake and OnEnable
        // run.
        Root.SetActive(true);
    }

    static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        // Positions are local, so world position is the sum along the parent chain: a button at
        // (0, 0) under ButtonPanel at (0, -3) sits at (0, -3), since Root stays at the origin.
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// Sets owner's field to a new child of parent named after it (a GameObject, or one carrying
    /// the field's component) and returns the child.
    /// </summary>
    static GameObject Put(object owner, string field, GameObject parent, float x = 0f, float y = 0f)
    {
        // With no binding flags GetField finds public fields only; a name that is not one yields
        // null, and SetValue then throws.
        FieldInfo f = owner.GetType().GetField(field);
        GameObject go = Obj(field, parent, x, y);
        // A GameObject field gets the child itself; any other field type is added to the child as
        // a component, so it must be a Component type.
        f.SetValue(owner, f.FieldType == typeof(GameObject) ? go : (object)go.AddComponent(f.FieldType));
        return go;
    }

    static void Text(GameObject go, string text)
    {
        go.AddComponent<tk2dTextMesh>().text = text;
    }

    /// <summary>Puts every still empty component field of a list entry on a child of its row.</summary>
    static void Row(object entry, GameObject row)
    {
        // Fields already set, or not typed as a Component, are kept as they are; each new child is
        // named after its field and sits at the row's origin.
        foreach (FieldInfo f in entry.GetType().GetFields())
            if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(entry) == null)
                Put(entry, f.Name, row);
    }
}
