using UnityEngine;
using System.Collections;

/// <summary>
/// Values of this session: what can be spent (copied from PlayerData at start), the current run
/// and the flags the menus pass to each other.
/// </summary>
public static class GameData
{
	public static GameState GameState = GameState.Menu;
	
	public static int CoinsToSpend;
	public static int GemsToSpend;
	public static int HelmetQuantity;
	public static int DeathRocketQuantity;
	public static int SuperBoostQuantity;
	public static int MagnetLevel;
	public static int GliderLevel;
	public static int DoubleJumpLevel;
	public static int ScoreDoublerLevel;
	public static int CurrentBikeCostume;
	public static int CurrentGliderCostume;
	
	// The run
	public static int CharacterUsedOnRun;
	public static int CharacterCostumeUsedOnRun;
	public static int BikeUsedOnRun;
	public static int BikeCostumeUsedOnRun;
	public static int ScoreThisRun;
	public static int DistanceThisRun;
	public static int CoinsCollectedOnRun;
	public static string CoinHUDString = "0";
	public static int ScoreMultiplier = 1;
	public static int BoughtResurrectionsThisRun;
	public static float HelmetTimeRemaining;
	public static bool CanUseHelmet = true;
	public static stCell PlayerCurrentCell;
	public static float TutorialSpeed = 1f;
	public static float UpdateTimeMultiplier = 1f;
	
	// Flags and counters
	public static bool ScoreChanged;
	public static bool HitHighscore;
	public static bool HasSeenDeathScreenThisRun;
	public static bool JustRun;
	public static bool JustShownAd;
	public static bool WatchingVid;
	public static int NumberOfRuns;
	
	public static int BestScore
	{
		get { return PlayerPrefs.GetInt("BestScore", 0); }
		set { PlayerPrefs.SetInt("BestScore", value); }
	}
	
	/// <summary>
	/// Runs ever played, saved.
	/// </summary>
	public static int SavedNumberOfRuns
	{
		get { return PlayerPrefs.GetInt("SavedNumberOfRuns", 0); }
		set { PlayerPrefs.SetInt("SavedNumberOfRuns", value); }
	}
	
	/// <summary>
	/// Days from today to 25 December (next year's once this year's has passed).
	/// </summary>
	public static int DaysRemainOfChristmas
	{
		get
		{
			System.DateTime today = System.DateTime.Today;
			System.DateTime christmas = new System.DateTime(today.Year, 12, 25);
			if (today > christmas)
				christmas = christmas.AddYears(1);
			return (christmas - today).Days;
		}
	}
	
	/// <summary>
	/// The run's coins also go to the spendable coins; the death menu's tally takes them apart.
	/// </summary>
	public static void AddCoinsToRun(int amount)
	{
		CoinsCollectedOnRun += amount;
		CoinsToSpend += amount;
	}
	
	public static void AddScoreToRun(int amount)
	{
		ScoreThisRun += amount;
		ScoreChanged = true;
		if (ScoreThisRun > BestScore)
		{
			HitHighscore = true;
			BestScore = ScoreThisRun;
		}
	}
}
