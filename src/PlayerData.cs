/*
 * Keeps the player's progress and settings as PlayerPrefs keys, one per property, each read and
 * written at the moment it is used; an absent key gives 0, false, or 1f for Music. GetIntSecure
 * and SetIntSecure are a pair that store an int XORed with SCRAMBLE, so a value written through
 * one must be read through the other and not through PlayerPrefs.GetInt. Gem videos are counted
 * per calendar day: the stored count is kept next to the date it belongs to, and a count from
 * another day reads as 0 rather than being cleared. The price and length tables are plain static
 * arrays that the class itself never reads.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The player's saved progress. Every property reads and writes PlayerPrefs at once; SaveAll
/// writes them to disk. Also holds the price and upgrade tables.
/// </summary>
public static class PlayerData
{
	private const int SCRAMBLE = 0x5A3C96E1;
	private const int GEM_VIDEOS_A_DAY = 5;
	
	public static int HelmetPrice = 1000;
	public static int DeathRockePrice = 1500;
	public static int SuperBoostPrice = 2000;
	public static int MysteryCardPrice = 5000;
	
	// Each ...Lengths has one entry more than its ...Prices: the duration at the max level.
	public static int[] MagnetPrices = { 500, 1500, 4000, 10000, 25000 };
	public static float[] MagnetLengths = { 10f, 12f, 14f, 16f, 18f, 20f };
	public static int[] GliderPrices = { 500, 1500, 4000, 10000, 25000 };
	public static float[] GliderLengths = { 10f, 12f, 14f, 16f, 18f, 20f };
	public static int[] DoubleJumpPrices = { 500, 1500, 4000, 10000, 25000 };
	public static float[] DoubleJumpLengths = { 10f, 12f, 14f, 16f, 18f, 20f };
	public static int[] ScoreDoublerPrices = { 500, 1500, 4000, 10000, 25000 };
	public static float[] ScoreDoublerLengths = { 10f, 12f, 14f, 16f, 18f, 20f };
	
	/// <summary>
	/// Prize of each day of the daily task; a negative value is an amount of gems.
	/// </summary>
	public static int[] DailyRewards = { 500, 1000, 1500, -3, 2500, -5, 5000 };
	
	public static void SaveAll()
	{
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// A key that was never written gives 0 without the XOR, so it reads like an absent plain key.
	/// A present key is XORed again, which cancels the first XOR: SetIntSecure(k, 250) stores 250 ^
	/// SCRAMBLE, and GetIntSecure(k) turns that back into 250.
	/// </summary>
	public static int GetIntSecure(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return 0;
		return PlayerPrefs.GetInt(key) ^ SCRAMBLE;
	}
	
	/// <summary>
	/// Only the scrambled number is stored, so reading this key with PlayerPrefs.GetInt gives that
	/// number and not value.
	/// </summary>
	public static void SetIntSecure(string key, int value)
	{
		PlayerPrefs.SetInt(key, value ^ SCRAMBLE);
	}
	
	/// <summary>
	/// Only a stored 1 counts as true; an absent key or any other int gives false.
	/// </summary>
	private static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}
	
	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	/// <summary>
	/// Coins and Gems are stored unscrambled, unlike keys kept through SetIntSecure, and a setter
	/// writes whatever it is given, negatives included.
	/// </summary>
	public static int Coins { get { return PlayerPrefs.GetInt("Coins", 0); } set { PlayerPrefs.SetInt("Coins", value); } }
	public static int Gems { get { return PlayerPrefs.GetInt("Gems", 0); } set { PlayerPrefs.SetInt("Gems", value); } }
	public static int Helmet { get { return PlayerPrefs.GetInt("Helmet", 0); } set { PlayerPrefs.SetInt("Helmet", value); } }
	public static int DeathRocket { get { return PlayerPrefs.GetInt("DeathRocket", 0); } set { PlayerPrefs.SetInt("DeathRocket", value); } }
	public static int SuperBoost { get { return PlayerPrefs.GetInt("SuperBoost", 0); } set { PlayerPrefs.SetInt("SuperBoost", value); } }
	public static int Magnet { get { return PlayerPrefs.GetInt("Magnet", 0); } set { PlayerPrefs.SetInt("Magnet", value); } }
	public static int Glider { get { return PlayerPrefs.GetInt("Glider", 0); } set { PlayerPrefs.SetInt("Glider", value); } }
	public static int DoubleJump { get { return PlayerPrefs.GetInt("DoubleJump", 0); } set { PlayerPrefs.SetInt("DoubleJump", value); } }
	public static int ScoreDoubler { get { return PlayerPrefs.GetInt("ScoreDoubler", 0); } set { PlayerPrefs.SetInt("ScoreDoubler", value); } }
	
	// Rider 0 and board 0 ("Burst") are selected at first.
	public static int CharacterSelected { get { return PlayerPrefs.GetInt("CharacterSelected", 0); } set { PlayerPrefs.SetInt("CharacterSelected", value); } }
	public static int CharacterCostumeSelected { get { return PlayerPrefs.GetInt("CharacterCostumeSelected", 0); } set { PlayerPrefs.SetInt("CharacterCostumeSelected", value); } }
	public static int BikeSelected { get { return PlayerPrefs.GetInt("BikeSelected", 0); } set { PlayerPrefs.SetInt("BikeSelected", value); } }
	public static int GliderSelected { get { return PlayerPrefs.GetInt("GliderSelected", 0); } set { PlayerPrefs.SetInt("GliderSelected", value); } }
	
	/// <summary>
	/// With no stored value this gives full volume, 1f, and not 0.
	/// </summary>
	public static float Music { get { return PlayerPrefs.GetFloat("Music", 1f); } }
	public static int NumTimesPlayed { get { return PlayerPrefs.GetInt("NumTimesPlayed", 0); } set { PlayerPrefs.SetInt("NumTimesPlayed", value); } }
	/// <summary>
	/// False until set, because GetBool treats an absent key as 0.
	/// </summary>
	public static bool CompletedTutorial { get { return GetBool("CompletedTutorial"); } set { SetBool("CompletedTutorial", value); } }
	
	/// <summary>
	/// The free first revive has been used.
	/// </summary>
	public static bool Revived { get { return GetBool("Revived"); } set { SetBool("Revived", value); } }
	public static bool ShowingNewDailyMissionTag { set { SetBool("ShowingNewDailyMissionTag", value); } }
	public static int SignedInToFacebook { get { return PlayerPrefs.GetInt("SignedInToFacebook", 0); } set { PlayerPrefs.SetInt("SignedInToFacebook", value); } }
	public static int FacebookLiked { get { return PlayerPrefs.GetInt("FacebookLiked", 0); } set { PlayerPrefs.SetInt("FacebookLiked", value); } }
	public static int TwitterLiked { get { return PlayerPrefs.GetInt("TwitterLiked", 0); } set { PlayerPrefs.SetInt("TwitterLiked", value); } }
	public static int AskedToRate { get { return PlayerPrefs.GetInt("AskedToRate", 0); } set { PlayerPrefs.SetInt("AskedToRate", value); } }
	public static int ShownMonthlyPopup { get { return PlayerPrefs.GetInt("ShownMonthlyPopup", 0); } set { PlayerPrefs.SetInt("ShownMonthlyPopup", value); } }
	
	/// <summary>
	/// The main menu's gem video may be watched GEM_VIDEOS_A_DAY times a day.
	/// </summary>
	public static bool CanShowGemVideo()
	{
		// Counts only today's videos: with 4 watched today this is true; after the fifth, 5 < 5 is
		// false until the date changes.
		return GemVideosToday() < GEM_VIDEOS_A_DAY;
	}
	
	public static void GemVideoWatched()
	{
		// The count is read before the date is rewritten, and that order matters: if yesterday's
		// count of 5 is stored, GemVideosToday gives 0 and 1 is written. Writing today's date
		// first would make it return yesterday's 5 and store 6.
		PlayerPrefs.SetInt("GemVideosToday", GemVideosToday() + 1);
		// Uses the same local-date format as GemVideosToday; the two strings must match exactly,
		// or every day reads as a new day.
		PlayerPrefs.SetString("GemVideoDate", System.DateTime.Today.ToString("yyyy-MM-dd"));
	}
	
	private static int GemVideosToday()
	{
		// A stored date other than today's, or no stored date, means no video has been watched
		// today, whatever count is kept.
		if (PlayerPrefs.GetString("GemVideoDate", "") != System.DateTime.Today.ToString("yyyy-MM-dd"))
			return 0;
		return PlayerPrefs.GetInt("GemVideosToday", 0);
	}
}
