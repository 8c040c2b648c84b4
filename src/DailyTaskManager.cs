using UnityEngine;
using System;

/// <summary>
/// Word of the day: a new day brings a new word whose letters are collected on runs. Days with a
/// completed word in a row make the run of days that picks the day's prize. Saved in PlayerPrefs.
/// </summary>
public class DailyTaskManager : MonoBehaviour
{
	public static DailyTaskManager Manager;
	
	private static string[] Words = { "COIN", "JUMP", "RAMP", "BOARD", "SKATE", "GRIND", "GLIDER", "HELMET", "MAGNET", "ROCKET" };
	
	void Awake()
	{
		Manager = this;
		CheckForWordReset();
	}
	
	/// <summary>
	/// On a new day: a word completed yesterday adds a day to the run, else the run starts again;
	/// then a new word is chosen with no letters collected.
	/// </summary>
	public void CheckForWordReset()
	{
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		string date = PlayerPrefs.GetString("DailyTaskDate", string.Empty);
		if (date == today)
			return;
		
		if (!WordAvailable && date == DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"))
			PlayerPrefs.SetInt("DailyTaskDays", PlayerPrefs.GetInt("DailyTaskDays", 0) + 1);
		else
			PlayerPrefs.SetInt("DailyTaskDays", 0);
		
		PlayerPrefs.SetString("DailyTaskDate", today);
		PlayerPrefs.SetString("DailyTaskWord", Words[UnityEngine.Random.Range(0, Words.Length)]);
		PlayerPrefs.SetString("DailyTaskProgress", string.Empty);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Today's word is not yet completed.
	/// </summary>
	public bool WordAvailable
	{
		get { return GetCurrentProgress() != GetCurrentWord(); }
	}
	
	public string GetCurrentWord()
	{
		return PlayerPrefs.GetString("DailyTaskWord", string.Empty);
	}
	
	/// <summary>
	/// The letters of the word collected so far, from its start.
	/// </summary>
	public string GetCurrentProgress()
	{
		return PlayerPrefs.GetString("DailyTaskProgress", string.Empty);
	}
	
	/// <summary>
	/// Index in PlayerData.DailyRewards of the prize today's word pays.
	/// </summary>
	public int GetDaysCompleted()
	{
		return Mathf.Min(PlayerPrefs.GetInt("DailyTaskDays", 0), PlayerData.DailyRewards.Length - 1);
	}
	
	/// <summary>
	/// Days completed in the run, today included.
	/// </summary>
	public int GetDaysCompleted2()
	{
		return PlayerPrefs.GetInt("DailyTaskDays", 0) + (WordAvailable ? 0 : 1);
	}
}
