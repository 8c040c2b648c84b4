using UnityEngine;
using System.Collections;

/// <summary>
/// One achievement per AchievementType. Progress is saved; a finished achievement is reported to
/// Google Play when the player is signed in, and all of it is sent at the first sign-in.
/// </summary>
public class Achievements
{
	/// <summary>
	/// Goal of each achievement, in AchievementType order.
	/// </summary>
	private static int[] Goals = { 1, 1, 10, 1, 100000 };
	
	/// <summary>
	/// Stored progress has been sent to Google Play this session.
	/// </summary>
	public static bool SentToPlay = false;
	
	private static int GetProgress(AchievementType type)
	{
		return PlayerPrefs.GetInt("Achievement" + type, 0);
	}
	
	private static bool IsComplete(AchievementType type)
	{
		return GetProgress(type) >= Goals[(int)type];
	}
	
	public static void AddProgressToAchievements(AchievementType type, int amount)
	{
		if (IsComplete(type))
			return;
		
		PlayerPrefs.SetInt("Achievement" + type, Mathf.Min(Goals[(int)type], GetProgress(type) + amount));
		
		if (IsComplete(type) && AVGooglePlayInterface.IsSignedIn())
			AVGooglePlayInterface.UnlockAchievement(type.ToString());
	}
	
	public static void AddProgressForGooglePlayAndGameCenter()
	{
		foreach (AchievementType type in System.Enum.GetValues(typeof(AchievementType)))
		{
			if (IsComplete(type))
				AVGooglePlayInterface.UnlockAchievement(type.ToString());
			else if (GetProgress(type) > 0)
				AVGooglePlayInterface.IncrementAchievement(type.ToString(), GetProgress(type));
		}
	}
	
	public static void MakeSureCompleteOnServer()
	{
		foreach (AchievementType type in System.Enum.GetValues(typeof(AchievementType)))
		{
			if (IsComplete(type))
				AVGooglePlayInterface.UnlockAchievement(type.ToString());
		}
	}
}
