using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the stack of open menus: the top one shows, the ones under it wait hidden. The
/// not-enough-coins and not-enough-gems popups show over the stack without joining it. Also starts,
/// resumes and ends runs.
/// </summary>
public class NMenuManager : MonoBehaviour
{
	public static NMenuManager Manager;
	
	public MenuMain2 m_MenuMain;
	public MenuPlay m_MenuPlay;
	public MenuShop m_MenuShop;
	public MenuCharacterSelect m_MenuCharacterSelect;
	public MenuOptions m_MenuOptions;
	public MenuMissions m_MenuMissions;
	public MenuDailyTask m_MenuDailyTask;
	public MenuFacebookPopupMainMenu m_MenuFriends;
	public MenuFacebookPopup m_MenuFacebookPopup;
	public MenuSantaPopup m_MenuMonthlyPopup;
	public MenuDaredevilPopup m_MenuDaredevilPopup;
	public MenuFreeCoinGem m_MenuFreeCoinGem;
	public MenuGetJar m_MenuGetJar;
	public MenuMysteryCard m_MenuMysteryCard;
	public MenuMysteryCardPopup m_MenuMysteryCardPopup;
	public MenuHighScore m_MenuHighScore;
	public MenuDeath m_MenuDeath;
	public MenuResurrection m_MenuResurrection;
	public MenuNotEnoughCoins m_MenuNotEnoughCoins;
	public MenuNotEnoughGems m_MenuNotEnoughGems;
	public MenuFreeGemsInfoPanel m_MenuFreeGemsInfoPanel;
	
	private List<IMenu> m_Menus = new List<IMenu>();
	
	/// <summary>
	/// The saved values are loaded here, before any menu's Start reads them.
	/// </summary>
	void Awake()
	{
		Manager = this;
		GameData.CoinsToSpend = PlayerData.Coins;
		GameData.GemsToSpend = PlayerData.Gems;
		GameData.HelmetQuantity = PlayerData.Helmet;
		GameData.DeathRocketQuantity = PlayerData.DeathRocket;
		GameData.SuperBoostQuantity = PlayerData.SuperBoost;
		GameData.MagnetLevel = PlayerData.Magnet;
		GameData.GliderLevel = PlayerData.Glider;
		GameData.DoubleJumpLevel = PlayerData.DoubleJump;
		GameData.ScoreDoublerLevel = PlayerData.ScoreDoubler;
	}
	
	void Start()
	{
		PlayerData.NumTimesPlayed++;
		PlayerData.SaveAll();
		
		ShowMainMenu();
	}
	
	/// <summary>
	/// The manager starts after every menu has run its Start while showing; hides them all.
	/// </summary>
	void ShowMainMenu()
	{
		IMenu[] menus = { m_MenuMain, m_MenuPlay, m_MenuShop, m_MenuCharacterSelect, m_MenuOptions, m_MenuMissions,
			m_MenuDailyTask, m_MenuFriends, m_MenuFacebookPopup, m_MenuMonthlyPopup, m_MenuDaredevilPopup, m_MenuFreeCoinGem,
			m_MenuGetJar, m_MenuMysteryCard, m_MenuMysteryCardPopup, m_MenuHighScore, m_MenuDeath, m_MenuResurrection,
			m_MenuNotEnoughCoins, m_MenuNotEnoughGems, m_MenuFreeGemsInfoPanel };
		for (int i = 0; i < menus.Length; i++)
		{
			menus[i].Hide();
		}
		
		Display(m_MenuMain);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (m_MenuNotEnoughGems.IsPanelShowing())
				m_MenuNotEnoughGems.OnBackButtonPressed();
			else if (m_MenuNotEnoughCoins.IsPanelShowing())
				m_MenuNotEnoughCoins.OnBackButtonPressed();
			else
				Top().OnBackButtonPressed();
		}
	}
	
	IMenu Top()
	{
		return m_Menus[m_Menus.Count - 1];
	}
	
	/// <summary>
	/// Hides the top menu and shows this one over it; the menu already on top is only shown again.
	/// </summary>
	void Display(IMenu menu)
	{
		if (m_Menus.Count == 0 || Top() != menu)
		{
			if (m_Menus.Count > 0)
				Top().Hide();
			m_Menus.Add(menu);
		}
		menu.Show();
		menu.StartCameraTransition();
	}
	
	/// <summary>
	/// overCurrent: shown over the top menu; else in its place.
	/// </summary>
	void Display(IMenu menu, bool overCurrent)
	{
		if (!overCurrent)
		{
			Top().Hide();
			m_Menus.RemoveAt(m_Menus.Count - 1);
		}
		Display(menu);
	}
	
	/// <summary>
	/// Hides the top menu and shows the one under it; popping the last menu quits the game.
	/// </summary>
	public void PopMenu()
	{
		Top().Hide();
		m_Menus.RemoveAt(m_Menus.Count - 1);
		if (m_Menus.Count == 0)
		{
			Application.Quit();
			return;
		}
		Top().Show();
	}
	
	public void ClearToZero()
	{
		for (int i = 0; i < m_Menus.Count; i++)
		{
			m_Menus[i].Hide();
		}
		m_Menus.Clear();
	}
	
	public void DisplayShopMenu(int tab, string from)
	{
		Display(m_MenuShop);
		if (tab == 1)
			m_MenuShop.GemsOnClick(from);
		else if (tab == 2)
			m_MenuShop.CoinsOnClick(from);
	}
	
	public void DisplayCharacterSelect(bool fromGame = false)
	{
		m_MenuCharacterSelect.fromGame = fromGame;
		Display(m_MenuCharacterSelect);
	}
	
	public void DisplaySettingsMenu()
	{
		Display(m_MenuOptions);
	}
	
	public void DisplayMissionsMenu()
	{
		Display(m_MenuMissions);
	}
	
	public void DisplayDailyTaskMenu()
	{
		Display(m_MenuDailyTask);
	}
	
	public void DisplayFriendsMenu()
	{
		Display(m_MenuFriends);
	}
	
	public void DisplayFacebookPopup()
	{
		Display(m_MenuFacebookPopup);
	}
	
	public void DisplayMonthlyPopup()
	{
		Display(m_MenuMonthlyPopup);
	}
	
	public void DisplayDaredevilPopup(bool fromShop)
	{
		Display(m_MenuDaredevilPopup);
	}
	
	public void DisplayFreeCoinsGemsMenu()
	{
		Display(m_MenuFreeCoinGem);
	}
	
	public void DisplayGetJarMenu()
	{
		Display(m_MenuGetJar);
	}
	
	public void DisplayMenuMysteryCard()
	{
		Display(m_MenuMysteryCard);
	}
	
	public void DisplayMenuMysteryCardPopup(bool fromMainMenu)
	{
		Display(m_MenuMysteryCardPopup);
	}
	
	public void DisplayPlayMenu()
	{
		Display(m_MenuPlay);
	}
	
	public MenuPlay GetMenuPlay()
	{
		return m_MenuPlay;
	}
	
	public void DisplayResurrectionMenu()
	{
		Display(m_MenuResurrection);
	}
	
	public void DisplayMenuHighScore(bool overCurrent)
	{
		Display(m_MenuHighScore, overCurrent);
	}
	
	public void OnDeathMenuShow(bool overCurrent)
	{
		Display(m_MenuDeath, overCurrent);
	}
	
	public void DisplayNotEnoughCoinsMenu(int cost)
	{
		m_MenuNotEnoughCoins.Show(cost);
	}
	
	public void HideNotEnoughCoinsMenu()
	{
		m_MenuNotEnoughCoins.Hide();
	}
	
	/// <summary>
	/// The first time gems run short, the free gems panel comes instead, a frame later so the
	/// caller's menu can still start its wait for the gems before it is hidden.
	/// </summary>
	public void DisplayNotEnoughGemsMenu()
	{
		if (PlayerPrefs.GetInt("AwardedSaveMe", 0) == 0)
			StartCoroutine(DisplayFreeGemsInfoPanel());
		else
			m_MenuNotEnoughGems.Show();
	}
	
	IEnumerator DisplayFreeGemsInfoPanel()
	{
		yield return null;
		Display(m_MenuFreeGemsInfoPanel);
	}
	
	public void HideNotEnoughGemsMenu()
	{
		m_MenuNotEnoughGems.Hide();
	}
	
	private bool m_PlayPending;
	
	/// <summary>
	/// The main menu slides out after calling this, so the run starts once that slide is over; a
	/// call while that start is pending is ignored.
	/// </summary>
	public void PlayGame()
	{
		if (!m_PlayPending)
			StartCoroutine(PlayAfterSlideOut());
	}
	
	IEnumerator PlayAfterSlideOut()
	{
		m_PlayPending = true;
		yield return new WaitForSeconds(IMenu.TWEEN_POSITION_TIME);
		// One more frame, so the slide-out's own wait ends first.
		yield return null;
		m_PlayPending = false;
		ClearToZero();
		RestartGame();
		DisplayPlayMenu();
	}
	
	/// <summary>
	/// Resets the run's data, records the rider and board used, counts the run and starts it.
	/// </summary>
	public void RestartGame()
	{
		GameData.ScoreThisRun = 0;
		GameData.DistanceThisRun = 0;
		GameData.CoinsCollectedOnRun = 0;
		GameData.CoinHUDString = "0";
		GameData.BoughtResurrectionsThisRun = 0;
		GameData.HelmetTimeRemaining = 0;
		GameData.ScoreChanged = false;
		GameData.HitHighscore = false;
		GameData.HasSeenDeathScreenThisRun = false;
		
		GameData.CharacterUsedOnRun = PlayerData.CharacterSelected;
		GameData.CharacterCostumeUsedOnRun = PlayerData.CharacterCostumeSelected;
		GameData.BikeUsedOnRun = PlayerData.BikeSelected;
		GameData.BikeCostumeUsedOnRun = GameData.CurrentBikeCostume;
		
		// GameData.NumberOfRuns is counted by the death menu's ad pacing.
		GameData.SavedNumberOfRuns++;
		PlayerData.SaveAll();
		GameData.JustRun = true;
		
		((GamePlayer)FindObjectOfType(typeof(GamePlayer))).StartRun();
	}
	
	public void ResumeGame()
	{
		GameData.GameState = GameState.Playing;
	}
	
	/// <summary>
	/// Ends the run and puts the main menu under the top menu, for the PopMenu that follows.
	/// </summary>
	public void EndGame()
	{
		((GamePlayer)FindObjectOfType(typeof(GamePlayer))).EndRun();
		GameData.GameState = GameState.Menu;
		
		IMenu top = Top();
		m_Menus.Clear();
		m_Menus.Add(m_MenuMain);
		m_Menus.Add(top);
	}
	
	public void UpdateCoinDisplay()
	{
		GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
	}
	
	public AVPurchaseEnum CanSpendAmountAndPurchase(int amount)
	{
		if (GameData.CoinsToSpend < amount)
			return AVPurchaseEnum.NOT_ENOUGH_COINS;
		
		GameData.CoinsToSpend -= amount;
		PlayerData.Coins = GameData.CoinsToSpend;
		PlayerData.SaveAll();
		return AVPurchaseEnum.PURCHASE_SUCCESS;
	}
}
