using UnityEngine;
using System.Collections;

/// <summary>
/// The player of a run: starts it on its first cell, takes the obstacle hit that opens the
/// revive offer, runs on after a revive and sends the player to the end-of-run screens.
/// </summary>
public class GamePlayer : MonoBehaviour
{
	public static PlayerState GamePlayerPlayerState;
	
	/// <summary>
	/// The first run is played on the tutorial cells.
	/// </summary>
	public void StartRun()
	{
		enCellType[] cells = PlayerData.CompletedTutorial ? new enCellType[] { enCellType.Run } : GameConstants.TutorialCells;
		stCell cell = null;
		for (int i = cells.Length - 1; i >= 0; i--)
			cell = new stCell(cells[i], cell);
		GameData.PlayerCurrentCell = cell;
		
		GameData.ScoreMultiplier = 1 + Mission.CurrentRank;
		GamePlayerPlayerState = PlayerState.Running;
		GameData.GameState = GameState.Playing;
	}
	
	/// <summary>
	/// An obstacle was hit: the run pauses and the revive offer opens.
	/// </summary>
	public void Crash()
	{
		if (GameData.GameState != GameState.Playing)
			return;
		
		GameData.GameState = GameState.Pause;
		NMenuManager.Manager.DisplayResurrectionMenu();
	}
	
	public void OnMenuResurrect()
	{
		GamePlayerPlayerState = PlayerState.Running;
		NMenuManager.Manager.ResumeGame();
	}
	
	/// <summary>
	/// The run is over: it counts toward the missions and completes the tutorial. Without Facebook
	/// the Facebook popup comes first and goes on from its close button; else the high-score
	/// screen after a high score, or the death menu, takes the run's screen's place.
	/// </summary>
	public void SendToDeathMenu()
	{
		GameData.GameState = GameState.Dead;
		
		Mission.AddProgressToMissions(MissionType.PlayRuns, 1);
		Mission.AddProgressToMissions(MissionType.CollectCoins, GameData.CoinsCollectedOnRun);
		Mission.AddProgressToMissions(MissionType.ScorePoints, GameData.ScoreThisRun);
		PlayerData.CompletedTutorial = true;
		PlayerData.Coins = GameData.CoinsToSpend;
		PlayerData.SaveAll();
		
		if (PlayerData.SignedInToFacebook == 0)
			NMenuManager.Manager.DisplayFacebookPopup();
		else if (GameData.HitHighscore)
			NMenuManager.Manager.DisplayMenuHighScore(false);
		else
			NMenuManager.Manager.OnDeathMenuShow(false);
	}
	
	/// <summary>
	/// Drops the run's track when the player leaves for the main menu.
	/// </summary>
	public void EndRun()
	{
		GameData.PlayerCurrentCell = null;
	}
}
