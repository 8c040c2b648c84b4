using UnityEngine;
using System.Collections;

/// <summary>
/// A mission: count Goal things of one MissionType. Three of OneStarMissions are current at a
/// time; every StarsPerRank stars of completed missions raise the rank, and with it the score
/// multiplier. Progress and the current slots are saved.
/// </summary>
public class Mission
{
	private const int StarsPerRank = 3;
	
	public MissionType Type;
	public int Goal;
	public string Description;
	public int Stars = 1;
	
	/// <summary>
	/// Set when the mission was completed by paying coins instead of playing.
	/// </summary>
	public bool Skip;
	
	public Mission(MissionType type, int goal, string description)
	{
		Type = type;
		Goal = goal;
		Description = description;
	}
	
	public int Progress
	{
		get { return PlayerPrefs.GetInt("MissionProgress" + Description, 0); }
		set { PlayerPrefs.SetInt("MissionProgress" + Description, value); }
	}
	
	/// <summary>
	/// Played in this order: a finished slot takes the next mission no slot has had yet.
	/// </summary>
	public static Mission[] OneStarMissions = new Mission[]
	{
		new Mission(MissionType.CollectCoins, 500, "Collect 500 coins"),
		new Mission(MissionType.UseHelmet, 1, "Use a helmet"),
		new Mission(MissionType.PlayRuns, 3, "Play 3 runs"),
		new Mission(MissionType.PurchaseAnItem, 1, "Buy an item in the shop"),
		new Mission(MissionType.ScorePoints, 10000, "Score 10,000 points"),
		new Mission(MissionType.CollectCoinsWithGlider, 50, "Collect 50 coins while flying"),
		new Mission(MissionType.CollectCoins, 2000, "Collect 2,000 coins"),
		new Mission(MissionType.UseHelmet, 3, "Use 3 helmets"),
		new Mission(MissionType.PlayRuns, 10, "Play 10 runs"),
		new Mission(MissionType.PurchaseAnItem, 3, "Buy 3 items in the shop"),
		new Mission(MissionType.ScorePoints, 50000, "Score 50,000 points"),
		new Mission(MissionType.CollectCoinsWithGlider, 200, "Collect 200 coins while flying"),
		new Mission(MissionType.CollectCoins, 5000, "Collect 5,000 coins"),
		new Mission(MissionType.ScorePoints, 100000, "Score 100,000 points")
	};
	
	public static int CurrentMissionA
	{
		get { return PlayerPrefs.GetInt("CurrentMissionA", 0); }
		set { PlayerPrefs.SetInt("CurrentMissionA", value); }
	}
	
	public static int CurrentMissionB
	{
		get { return PlayerPrefs.GetInt("CurrentMissionB", 1); }
		set { PlayerPrefs.SetInt("CurrentMissionB", value); }
	}
	
	public static int CurrentMissionC
	{
		get { return PlayerPrefs.GetInt("CurrentMissionC", 2); }
		set { PlayerPrefs.SetInt("CurrentMissionC", value); }
	}
	
	/// <summary>
	/// Stars of every completed mission (skipped ones included).
	/// </summary>
	private static int TotalStars
	{
		get
		{
			int stars = 0;
			foreach (Mission mission in OneStarMissions)
			{
				if (mission.Progress >= mission.Goal)
					stars += mission.Stars;
			}
			return stars;
		}
	}
	
	public static int CurrentRank
	{
		get { return TotalStars / StarsPerRank; }
	}
	
	public static int StarsInRank
	{
		get { return TotalStars % StarsPerRank; }
	}
	
	/// <summary>
	/// Counts amount toward the current missions of this type; progress stops at the goal.
	/// </summary>
	public static void AddProgressToMissions(MissionType type, int amount)
	{
		foreach (int current in new int[] { CurrentMissionA, CurrentMissionB, CurrentMissionC })
		{
			Mission mission = OneStarMissions[current];
			if (mission.Type == type)
				mission.Progress = Mathf.Min(mission.Goal, mission.Progress + amount);
		}
	}
	
	/// <summary>
	/// Moves each finished slot to the next mission no slot has had; after the last mission a
	/// finished slot stays where it is. Then sets the score multiplier from the rank.
	/// </summary>
	public static void UpdateCurrentMissionSet()
	{
		CurrentMissionA = NextMission(CurrentMissionA);
		CurrentMissionB = NextMission(CurrentMissionB);
		CurrentMissionC = NextMission(CurrentMissionC);
		
		GameData.ScoreMultiplier = 1 + CurrentRank;
		PlayerPrefs.Save();
	}
	
	private static int NextMission(int current)
	{
		int next = Mathf.Max(CurrentMissionA, Mathf.Max(CurrentMissionB, CurrentMissionC)) + 1;
		if (OneStarMissions[current].Progress >= OneStarMissions[current].Goal && next < OneStarMissions.Length)
			return next;
		return current;
	}
}
