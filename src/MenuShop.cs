/*
 * Runs the shop menu, where two scroll tabs hold in-app packs and coin-bought items. Each
 * serializable item class below keeps its own labels current and reports a buy tap back to this
 * menu through an event. PurchaseItem handles consumables, the mystery card and levelled powerups:
 * it checks the coin balance, deducts the price and writes the new quantity or level to both
 * GameData and PlayerData. PurchaseInApp hands a store slot to the in-app service. Start wires
 * every item once, Show resets the scroll positions and refreshes labels, and Update rewrites the
 * balances every frame.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuShop : IMenu
{
    public tk2dTextMesh CoinAmount;
    public tk2dTextMesh GemAmount;

    /// <summary>
    /// Tags each shop row; PurchaseItem and the item classes switch on it to pick the price,
    /// quantity or level field.
    /// </summary>
    public enum ItemType
    {
        SuperBoost,
        Helmet,
        BonusBlast,
        Magnet,
        Double_Jump,
        Score_Doubler,
        Glider,
        MysteryCard
    }

    /// <summary>
    /// Guards the back and free-coins buttons; AnimatedHide sets and clears it in the same frame.
    /// </summary>
    bool m_Animating;

    public tk2dUIItem ResourcePack;
    public tk2dUIItem Back;

    public tk2dUIItem InApps;
    public tk2dUIItem Powerups;
    public tk2dUIItem FreeCoinGems;
    public tk2dUIItem Coins;

    public tk2dUIItem Gems;
    public tk2dUIItem Coins1;
    public tk2dUIItem Coins2;
    public tk2dUIItem Coins3;
    public tk2dUIItem Gems1;
    public tk2dUIItem Gems2;
    public tk2dUIItem Gems3;

    public ShopConsumable[] ConsumableItems;
    public ResourceItem[] ResourceItems;

	public tk2dUIItem RestorePurchaseButton;

    public InAppItem[] InAppItems;
    public ShopPowerup[] PowerupItems;

    public GameObject PowerupScroll;
    public GameObject InAppScroll;

    public tk2dUIScrollableArea InAppScrollArea;
    public tk2dUIScrollableArea PowerupScrollArea;

	/// <summary>
	/// Records which screen sent the player to the in-app tab; the string overloads of CoinsOnClick
	/// and GemsOnClick set it.
	/// </summary>
	public static string InAppFrom = "Shop Screen";

    void Start()
    {
        Back.OnClick += BackButtonOnClick;
        RestorePurchaseButton.OnClick += RestorePurchaseOnClick;

        InApps.OnClick += InAppsOnClick;
        Powerups.OnClick += PowerupsOnClick;
        FreeCoinGems.OnClick += FreeCoinGemsOnClick;
        Coins.OnClick += CoinsOnClickAd;
        Gems.OnClick += GemsOnClickAd;

        // Each item's button calls the item's own handler, which raises its event back into this
        // menu, so these subscriptions must be in place before any tap.
        for (int i = 0; i < ConsumableItems.Length; i++)
        {
            ConsumableItems[i].BuyButton.OnClick += ConsumableItems[i].BuyButtonOnClick;
            ConsumableItems[i].PurchaseItem += PurchaseItem;
            ConsumableItems[i].SetPriceAndDescription();
        }

        for (int i = 0; i < InAppItems.Length; i++)
        {
            InAppItems[i].BuyButton.OnClick += InAppItems[i].BuyButtonOnClick;
            InAppItems[i].PurchaseInApp += PurchaseInApp;
            InAppItems[i].SetPriceAndDescription();
        }

        for (int i = 0; i < PowerupItems.Length; i++)
        {
            PowerupItems[i].BuyButton.OnClick += PowerupItems[i].BuyButtonOnClick;
            PowerupItems[i].PurchaseItem += PurchaseItem;
            PowerupItems[i].SetPriceAndDescription();
        }

        // Resource rows raise no event; their button opens a popup directly.
        for (int i = 0; i < ResourceItems.Length; i++)
        {
            ResourceItems[i].BuyButton.OnClick += ResourceItems[i].BuyButtonOnClick;
            ResourceItems[i].SetPriceAndDescription();
        }
    }

    public void Update()
    {
        // Rewriting the balance labels every frame makes changes to GameData from elsewhere appear
        // without a refresh call.
        UpdateCoinGem();
    }

    public override void Show()
    {
        base.Show();

        InAppScrollArea.SetScrollPercentWithoutEvent(0);
        PowerupScrollArea.SetScrollPercentWithoutEvent(0);

        // Skipped while the component is inactive or disabled; Update refreshes the labels once it
        // runs.
        if (isActiveAndEnabled)
        {
            UpdateCoinGem();
        }

        // Store prices are refreshed on every Show, while powerup rows are refreshed only in Start
        // and after their own buy taps.
        for (int i = 0; i < InAppItems.Length; i++)
        {
            InAppItems[i].SetPriceAndDescription();
        }

        for (int i = 0; i < ConsumableItems.Length; i++)
        {
            ConsumableItems[i].SetAmount();
        }

        for (int i = 0; i < ResourceItems.Length; i++)
        {
            ResourceItems[i].SetPriceAndDescription();
        }
    }

    void UpdateCoinGem()
    {
        CoinAmount.text = GameData.CoinsToSpend.ToString("N0");
        GemAmount.text = GameData.GemsToSpend.ToString("N0");
    }

    void PurchaseInApp(int inappType)
    {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[inappType]);
    }

    /// <summary>
    /// Compares the balance with the price, and on a shortfall jumps to the matching part of the
    /// in-app tab before returning false; for example, 500 coins against a price of 800 opens the
    /// coin packs. PurchaseItem only ever reaches the coin branch.
    /// </summary>
    bool CanAfford(bool coinNotGem, float price)
    {
        if (coinNotGem)
        {
            if (GameData.CoinsToSpend >= price)
            {
                return true;
            }
            else
            {
                CoinsOnClick();
                return false;
            }
        }
        else
        {
            if (GameData.GemsToSpend >= price)
            {
                return true;
            }
            else
            {
                GemsOnClick();
                return false;
            }
        }
    }

    /// <summary>
    /// Each case spends coins only after CanAfford passes, then mirrors the new quantity or level
    /// into PlayerData.
    /// </summary>
    void PurchaseItem(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.BonusBlast:
                if (CanAfford(true, PlayerData.DeathRockePrice))
                {
                    GameData.CoinsToSpend -= PlayerData.DeathRockePrice;
                    GameData.DeathRocketQuantity++;
                    PlayerData.DeathRocket = GameData.DeathRocketQuantity;

                    Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1);
                    GoogleAnalytics.Instance.LogEvent("Boost", "Bought", "Bonus Blast", 1);

                    Achievements.AddProgressToAchievements(AchievementType.BuyConsumable, 1);
                }
                break;
            case ItemType.SuperBoost:
                if (CanAfford(true, PlayerData.SuperBoostPrice))
                {
                    GameData.CoinsToSpend -= PlayerData.SuperBoostPrice;
                    GameData.SuperBoostQuantity++;
                    PlayerData.SuperBoost = GameData.SuperBoostQuantity;

                    Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1);
                    GoogleAnalytics.Instance.LogEvent("Boost", "Bought", "Helicopter", 1);

                    Achievements.AddProgressToAchievements(AchievementType.BuyConsumable, 1);
                }
                break;
            case ItemType.Helmet:
                if (CanAfford(true, PlayerData.HelmetPrice))
                {
                    GameData.CoinsToSpend -= PlayerData.HelmetPrice;
                    GameData.HelmetQuantity++;
                    PlayerData.Helmet = GameData.HelmetQuantity;

                    Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1);
                    GoogleAnalytics.Instance.LogEvent("Boost", "Bought", "Helmet", 1);

                    Achievements.AddProgressToAchievements(AchievementType.BuyConsumable, 1);
                }
                break;
            // The mystery card only costs coins and opens the card menu; it adds no stock and no
            // mission or achievement progress.
            case ItemType.MysteryCard:
                if (CanAfford(true, PlayerData.MysteryCardPrice))
                {
                    GameData.CoinsToSpend -= PlayerData.MysteryCardPrice;
                    NMenuManager.Manager.DisplayMenuMysteryCard();
                }
                break;
            case ItemType.Magnet:
                // Upgrades are priced by the current level. With five prices, level 4 pays
                // MagnetPrices[4] and rises to 5, which awards the upgrade achievement; later taps
                // fail this guard and charge nothing.
                if (GameData.MagnetLevel <= PlayerData.MagnetPrices.Length - 1)
                {
                    if (CanAfford(true, PlayerData.MagnetPrices[GameData.MagnetLevel]))
                    {
                        GameData.CoinsToSpend -= PlayerData.MagnetPrices[GameData.MagnetLevel];
                        GameData.MagnetLevel++;
                        PlayerData.Magnet = GameData.MagnetLevel;

                        Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1);
                        GoogleAnalytics.Instance.LogEvent("Powerup", "Magnet", "Level " + GameData.MagnetLevel, 1);

                        if (GameData.MagnetLevel >= PlayerData.MagnetPrices.Length)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1);
                        }
                    }
                }
                break;
            case ItemType.Glider:
                if (GameData.GliderLevel <= PlayerData.GliderPrices.Length - 1)
                {
                    if (CanAfford(true, PlayerData.GliderPrices[GameData.GliderLevel]))
                    {
                        GameData.CoinsToSpend -= PlayerData.GliderPrices[GameData.GliderLevel];
                        GameData.GliderLevel++;
                        PlayerData.Glider = GameData.GliderLevel;

                        Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1);
                        GoogleAnalytics.Instance.LogEvent("Powerup", "Glider", "Level " + GameData.GliderLevel, 1);

                        if (GameData.GliderLevel >= PlayerData.GliderPrices.Length)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1);
                        }
                    }
                }
                break;
            case ItemType.Double_Jump:
                if (GameData.DoubleJumpLevel <= PlayerData.DoubleJumpPrices.Length - 1)
                {
                    if (CanAfford(true, PlayerData.DoubleJumpPrices[GameData.DoubleJumpLevel]))
                    {
                        GameData.CoinsToSpend -= PlayerData.DoubleJumpPrices[GameData.DoubleJumpLevel];
                        GameData.DoubleJumpLevel++;
                        PlayerData.DoubleJump = GameData.DoubleJumpLevel;

                        Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1);
                        GoogleAnalytics.Instance.LogEvent("Powerup", "Double Jump", "Level " + GameData.DoubleJumpLevel, 1);

                        if (GameData.DoubleJumpLevel >= PlayerData.DoubleJumpPrices.Length)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1);
                        }
                    }
                }
                break;
            case ItemType.Score_Doubler:
                if (GameData.ScoreDoublerLevel <= PlayerData.ScoreDoublerPrices.Length - 1)
                {
                    if (CanAfford(true, PlayerData.ScoreDoublerPrices[GameData.ScoreDoublerLevel]))
                    {
                        GameData.CoinsToSpend -= PlayerData.ScoreDoublerPrices[GameData.ScoreDoublerLevel];
                        GameData.ScoreDoublerLevel++;
                        PlayerData.ScoreDoubler = GameData.ScoreDoublerLevel;

                        Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1);
                        GoogleAnalytics.Instance.LogEvent("Powerup", "Score Doubler", "Level " + GameData.ScoreDoublerLevel, 1);

                        if (GameData.ScoreDoublerLevel >= PlayerData.ScoreDoublerPrices.Length)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1);
                        }
                    }
                }
                break;
        }

        // Runs after every case, including a failed or maxed one, and writes the spendable coins
        // back to the saved total.
        PlayerData.Coins = GameData.CoinsToSpend;
        UpdateCoinGem();
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }

    /// <summary>
    /// No tween runs; the whole body, finishAction included, executes inside the StartCoroutine
    /// call.
    /// </summary>
    IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;
        m_Animating = false;
        finishAction();
        yield break;
    }

    void BackButtonOnClick()
    {
        if (!m_Animating)
        {
            GameAudioController.PlayMenuBack();
            StartCoroutine(
                AnimatedHide(() =>
                {
                    NMenuManager.Manager.PopMenu();
                })
            );
        }
    }

    [Serializable]
    public class InAppItem
    {
        /// <summary>
        /// Index into AVAppConstants.InAppPurchases, shared by the price, the description and the
        /// purchase request.
        /// </summary>
        public int inAppArrayPos;

        public tk2dTextMesh PriceTextFront;
        public tk2dTextMesh PriceTextBack;
        public tk2dTextMesh DescriptionText;
        public tk2dUIItem BuyButton;

        public event Action<int> PurchaseInApp;

        public void SetPriceAndDescription()
        {
            string price = AVAppConstants.InAppPurchases[inAppArrayPos].Price;

            // An empty price keeps the existing label text.
            if (price != string.Empty)
            {
                PriceTextFront.text = AVAppConstants.InAppPurchases[inAppArrayPos].Price;
                PriceTextBack.text = PriceTextFront.text;
            }

            DescriptionText.text = AVAppConstants.InAppPurchases[inAppArrayPos].Display;
        }

        public void BuyButtonOnClick()
        {
            // Depends on the subscription made in MenuShop.Start; an event with no handler is
            // null, and invoking it throws.
            PurchaseInApp(inAppArrayPos);
        }

    }

    [Serializable]
    public class ResourceItem
    {
        /// <summary>
        /// Store slot whose OnBought event switches this row to BOUGHT; the button itself does not
        /// buy this slot.
        /// </summary>
        public int inAppArrayPos;

        public tk2dTextMesh PriceTextFront;
        public tk2dTextMesh PriceTextBack;
        public tk2dUIItem BuyButton;

		public BMXCharacterBikeIds.Characters CharacterId;
        
        public void SetPriceAndDescription()
        {
			Debug.Log("ID "+CharacterId);
            // Labels the row from the character's unlock state at index 0: BOUGHT when unlocked,
            // INFO otherwise.
            if (CharacterData.GetDataForID((int)CharacterId).IsUnlocked(0))
            {
                PriceTextFront.text = "BOUGHT";
                PriceTextBack.text = PriceTextFront.text;
            }
            else
            {
                PriceTextFront.text = "INFO";
                PriceTextBack.text = PriceTextFront.text;
            }

            AVAppConstants.InAppPurchases[inAppArrayPos].OnBought += InAppBought;
        }

        public void BuyButtonOnClick()
        {
            Purchase();
        }

        void InAppBought()
        {
            PriceTextFront.text = "BOUGHT";
            PriceTextBack.text = PriceTextFront.text;
        }

        public void Purchase()
        {
            // For an unlocked character the tap does nothing; otherwise it opens the daredevil
            // popup.
            if (!CharacterData.GetDataForID((int)CharacterId).IsUnlocked(0))
            {
                NMenuManager.Manager.DisplayDaredevilPopup(true);
            }
        }

    }

    [System.Serializable]
    public class ShopConsumable
    {
        public ItemType itemType;

        public tk2dTextMesh PriceTextFront;
        public tk2dTextMesh PriceTextBack;
        public tk2dTextMesh DescriptionText;
        public tk2dUIItem BuyButton;

        public tk2dTextMesh itemAmount;

        public event Action<ItemType> PurchaseItem;

        public void SetPriceAndDescription()
        {
            // Any type outside the four consumable cases shows a price of 0.
            int price = 0;

            switch (itemType)
            {
                case ItemType.Helmet:
                    price = PlayerData.HelmetPrice;
                    break;
                case ItemType.BonusBlast:
                    price = PlayerData.DeathRockePrice;
                    break;
                case ItemType.SuperBoost:
                    price = PlayerData.SuperBoostPrice;
                    break;
                case ItemType.MysteryCard:
                    price = PlayerData.MysteryCardPrice;
                    break;
            }

            PriceTextBack.text = price.ToString("N0");
            PriceTextFront.text = PriceTextBack.text;

            SetAmount();
        }

        public void SetAmount()
        {
            // The mystery card has no stock field, so its amount shows 0. Counts above 99, meaning
            // three digits or more, are drawn at 70% size.
            int amount = 0;

            switch (itemType)
            {
                case ItemType.Helmet:
                    amount = GameData.HelmetQuantity;
                    break;
                case ItemType.BonusBlast:
                    amount = GameData.DeathRocketQuantity;
                    break;
                case ItemType.SuperBoost:
                    amount = GameData.SuperBoostQuantity;
                    break;
            }

            itemAmount.text = amount.ToString("N0");

            if (amount > 99)
            {
                itemAmount.transform.localScale = Vector3.one * 0.7f;
            }
            else
            {
                itemAmount.transform.localScale = Vector3.one;
            }
        }

        public void BuyButtonOnClick()
        {
            // Raises the event first, so the refreshed count includes a successful buy.
            PurchaseItem(itemType);
            SetAmount();
        }
    }

    [System.Serializable]
    public class ShopPowerup
    {
        public ItemType itemType;

        public tk2dTextMesh PriceTextFront;
        public tk2dTextMesh PriceTextBack;
        public tk2dTextMesh LevelText;
        public tk2dTextMesh DurationText;
        public tk2dUIItem BuyButton;

        public tk2dSprite[] FullLevels;

        public event Action<ItemType> PurchaseItem;

        /// <summary>
        /// At maximum level the price reads Max and the level equals the price array's length. Each
        /// Lengths array therefore needs one more entry than its Prices array, or the duration
        /// lookup throws.
        /// </summary>
        public void SetPriceAndDescription()
        {
            int price = 0;
            int level = 0;
            float duration = 0.0f;
            bool isMax = false;
            
            switch(itemType)
            {
                case ItemType.Magnet:
                    if (GameData.MagnetLevel < PlayerData.MagnetPrices.Length)
                    {
                        price = PlayerData.MagnetPrices[GameData.MagnetLevel];
                    }
                    else
                    {
                        isMax = true;
                    }

                    level = GameData.MagnetLevel;
                    duration = PlayerData.MagnetLengths[GameData.MagnetLevel];
                    break;
                case ItemType.Glider:
                     if (GameData.GliderLevel < PlayerData.GliderPrices.Length)
                    {
                        price = PlayerData.GliderPrices[GameData.GliderLevel];
                    }
                    else
                    {
                        isMax = true;
                    }

                    level = GameData.GliderLevel;
                    duration = PlayerData.GliderLengths[GameData.GliderLevel];
                     break;
                case ItemType.Double_Jump:
                     if (GameData.DoubleJumpLevel < PlayerData.DoubleJumpPrices.Length)
                     {
                         price = PlayerData.DoubleJumpPrices[GameData.DoubleJumpLevel];
                     }
                     else
                     {
                         isMax = true;
                     }
                    
                     level = GameData.DoubleJumpLevel;
                     duration = PlayerData.DoubleJumpLengths[GameData.DoubleJumpLevel];
                     break;
                case ItemType.Score_Doubler:
                     if (GameData.ScoreDoublerLevel < PlayerData.ScoreDoublerPrices.Length)
                     {
                         price = PlayerData.ScoreDoublerPrices[GameData.ScoreDoublerLevel];
                     }
                     else
                     {
                         isMax = true;
                     }
                    
                     level = GameData.ScoreDoublerLevel;
                     duration = PlayerData.ScoreDoublerLengths[GameData.ScoreDoublerLevel];
                     break;
            }

            if (!isMax)
            {
                PriceTextBack.text = price.ToString("N0");
                PriceTextFront.text = PriceTextBack.text;
            }
            else
            {
                PriceTextBack.text = "Max";
                PriceTextFront.text = PriceTextBack.text;
            }

            // Lights the first level pips: level 2 with five sprites turns on sprites 0 and 1 and
            // turns off the rest.
            for (int i = 0; i < FullLevels.Length; i++)
            {
                if (i < level)
                {
                    FullLevels[i].gameObject.SetActive(true);
                }
                else
                {
                    FullLevels[i].gameObject.SetActive(false);
                }
            }

            LevelText.text = "Level " + level;
            DurationText.text = string.Empty;
        }

        public void BuyButtonOnClick()
        {
            // Re-reads the price and level after the purchase, so the row shows the next upgrade
            // or Max.
            PurchaseItem(itemType);
            SetPriceAndDescription();
        }
    }

    private void PowerupsOnClick()
    {
        // Resets the scroll before switching, so the tab opens at its start.
        PowerupScrollArea.SetScrollPercentWithoutEvent(0);

        PowerupScroll.SetActive(true);
        InAppScroll.SetActive(false);
    }

    private void InAppsOnClick()
    {
        InAppScrollArea.SetScrollPercentWithoutEvent(0);

        PowerupScroll.SetActive(false);
        InAppScroll.SetActive(true);
    }

	void RestorePurchaseOnClick()
	{
	}

    private void FreeCoinGemsOnClick()
    {
        if (!m_Animating)
        {
            NMenuManager.Manager.DisplayFreeCoinsGemsMenu();
        }
    }

    private void CoinsOnClickAd()
    {
        // Reopens the shop through the menu manager with a tab argument and the source label Menu
        // Death.
        NMenuManager.Manager.DisplayShopMenu(2, "Menu Death");
    }

    private void GemsOnClickAd()
    {
        NMenuManager.Manager.DisplayShopMenu(1, "Menu Death");
    }

    /// <summary>
    /// Parameterless overloads, used by CanAfford, that tag the source as Shop Screen.
    /// </summary>
    public void CoinsOnClick()
    {
        CoinsOnClick("Shop Screen");
    }

    public void GemsOnClick()
    {
        GemsOnClick("Shop Screen");
    }

    public void CoinsOnClick(string screenFrom)
    {
        InAppFrom = screenFrom;
        InAppsOnClick();
        // Scrolls the in-app list to 70% for coins, while GemsOnClick scrolls it to the start.
        InAppScrollArea.SetScrollPercentWithoutEvent(0.7f);
    }

    public void GemsOnClick(string screenFrom)
    {
        InAppFrom = screenFrom;
        InAppsOnClick();
        InAppScrollArea.SetScrollPercentWithoutEvent(0.0f);
    }
}
