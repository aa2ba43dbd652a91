/*
 * Keeps the player's progress in PlayerPrefs, with each property's own name as its key, filled in
 * through CallerMemberName in the private helpers. Renaming a property therefore changes its key,
 * and values saved under the old name are no longer read. Ints read 0 when unset, bools are stored
 * as 1 or 0, and floats carry their own defaults. A second, secure store writes each value under
 * "Secure" plus its key, followed by a checksum, and reads a tampered value back as null. The
 * class also holds the fixed shop prices and the per-level powerup tables.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using UnityEngine;

// The player's progress: each value under a PlayerPrefs key of its own name.
public static class PlayerData
{
	public const int HelmetPrice                = 500;
	public const int SuperBoostPrice            = 2000;
	public const int DeathRockePrice            = 1500;
	public const int MysteryCardPrice           = 1000;

	// The price of each upgrade level; at the last level the shop shows "Max".
	static readonly int[] UpgradePrices         = { 500, 1500, 4000, 10000, 25000 };
	/// <summary>
	/// All four fields point to the same array, so changing an element through one, such as
	/// MagnetPrices[0], changes it for the other three.
	/// </summary>
	public static readonly int[] MagnetPrices       = UpgradePrices;
	public static readonly int[] GliderPrices       = UpgradePrices;
	public static readonly int[] DoubleJumpPrices   = UpgradePrices;
	public static readonly int[] ScoreDoublerPrices = UpgradePrices;

	// Seconds a powerup lasts at each level, from 0 to the last (one more entry than the prices).
	static readonly float[] PowerupLengths      = { 10, 12, 14, 16, 18, 20 };
	/// <summary>
	/// Also one shared array: at level 0 each of these powerups lasts 10 s, and at level 5 it lasts
	/// 20 s.
	/// </summary>
	public static readonly float[] MagnetLengths       = PowerupLengths;
	public static readonly float[] DoubleJumpLengths   = PowerupLengths;
	public static readonly float[] ScoreDoublerLengths = PowerupLengths;
	// Seconds of glide a full glider bar adds at each level.
	public static readonly float[] GliderLengths       = { 5, 6, 7, 8, 9, 10 };

	// The daily task's prize for each day done in a row; negative = gems.
	public static readonly int[] DailyRewards   = { 500, 1000, 1500, 2500, -3 };

	/// <summary>
	/// The getter's GetInt() and the setter's SetInt(value) both get the key "Coins", so
	/// PlayerData.Coins += 100 reads and writes that one pref, starting from 0 if it was never set.
	/// </summary>
	public static int Coins                     { get { return GetInt(); } set { SetInt(value); } }
	public static int Gems                      { get { return GetInt(); } set { SetInt(value); } }
	public static int Helmet                    { get { return GetInt(); } set { SetInt(value); } }
	public static int SuperBoost                { get { return GetInt(); } set { SetInt(value); } }
	public static int DeathRocket               { get { return GetInt(); } set { SetInt(value); } }
	public static int Magnet                    { get { return GetInt(); } set { SetInt(value); } }
	public static int DoubleJump                { get { return GetInt(); } set { SetInt(value); } }
	public static int ScoreDoubler              { get { return GetInt(); } set { SetInt(value); } }
	public static int Glider                    { get { return GetInt(); } set { SetInt(value); } }
	public static int CharacterSelected         { get { return GetInt(); } set { SetInt(value); } }
	public static int CharacterCostumeSelected  { get { return GetInt(); } set { SetInt(value); } }
	public static int BikeSelected              { get { return GetInt(); } set { SetInt(value); } }
	public static int GliderSelected            { get { return GetInt(); } set { SetInt(value); } }
	public static int MostCoins                 { get { return GetInt(); } set { SetInt(value); } }
	public static int FurthestDistance          { get { return GetInt(); } set { SetInt(value); } }
	public static int TotalCoins                { get { return GetInt(); } set { SetInt(value); } }
	public static int TotalDistance             { get { return GetInt(); } set { SetInt(value); } }
	public static int SavedNumberOfRuns         { get { return GetInt(); } set { SetInt(value); } }
	public static int NumTimesPlayed            { get { return GetInt(); } set { SetInt(value); } }
	public static int RunsDone                  { get { return GetInt(); } set { SetInt(value); } }
	public static int NumDiffPowerupsUsed       { get { return GetInt(); } set { SetInt(value); } }
	public static int NumDiffConsumablesUsed    { get { return GetInt(); } set { SetInt(value); } }
	public static int AskedToRate               { get { return GetInt(); } set { SetInt(value); } }
	public static int CoinDoubler               { get { return GetInt(); } set { SetInt(value); } }
	public static int FacebookLiked             { get { return GetInt(); } set { SetInt(value); } }
	public static int TwitterLiked              { get { return GetInt(); } set { SetInt(value); } }
	public static int ShownMonthlyPopup         { get { return GetInt(); } set { SetInt(value); } }
	public static int SignedInToFacebook        { get { return GetInt(); } set { SetInt(value); } }

	/// <summary>
	/// Unset, the best score reads 0, while Sound, Music and Sensitivity read 1.
	/// </summary>
	public static float BestScore               { get { return GetFloat(0); } set { SetFloat(value); } }
	public static float Sound                   { get { return GetFloat(1); } set { SetFloat(value); } }
	public static float Music                   { get { return GetFloat(1); } set { SetFloat(value); } }
	public static float Sensitivity             { get { return GetFloat(1); } set { SetFloat(value); } }

	/// <summary>
	/// Stored as the int 1 or 0; any stored value other than 1 reads as false.
	/// </summary>
	public static bool CompletedTutorial        { get { return GetBool(); } set { SetBool(value); } }
	public static bool PlayedBefore             { get { return GetBool(); } set { SetBool(value); } }
	public static bool BeenOnHill               { get { return GetBool(); } set { SetBool(value); } }
	public static bool Glided                   { get { return GetBool(); } set { SetBool(value); } }
	public static bool Revived                  { get { return GetBool(); } set { SetBool(value); } }
	public static bool HelmetUsed               { get { return GetBool(); } set { SetBool(value); } }
	public static bool SuperBoostUsed           { get { return GetBool(); } set { SetBool(value); } }
	public static bool DeathRocketUsed          { get { return GetBool(); } set { SetBool(value); } }
	public static bool PickedUpMagnet           { get { return GetBool(); } set { SetBool(value); } }
	public static bool PickedUpJetpack          { get { return GetBool(); } set { SetBool(value); } }
	public static bool PickedUpScoreMultiplier  { get { return GetBool(); } set { SetBool(value); } }
	public static bool ShowingNewMissionTag     { get { return GetBool(); } set { SetBool(value); } }
	public static bool ShowingNewDailyMissionTag { get { return GetBool(); } set { SetBool(value); } }

	// How many different powerups (consumables) were used; 4 once all of them have been.
	public static int LocalNumDiffPowerupsUsed
	{
		// A stored count of exactly 4 wins; any other value is ignored, and the three pickup flags
		// are counted instead, giving 0 to 3.
		get { return NumDiffPowerupsUsed == 4 ? 4 : CountSet(PickedUpMagnet, PickedUpJetpack, PickedUpScoreMultiplier); }
	}

	public static int LocalNumDiffConsumablesUsed
	{
		// The same rule as above, with the three consumable-used flags.
		get { return NumDiffConsumablesUsed == 4 ? 4 : CountSet(HelmetUsed, SuperBoostUsed, DeathRocketUsed); }
	}

	public static void SaveAll()
	{
		// Setters only change PlayerPrefs; this call writes the pending changes out.
		PlayerPrefs.Save();
	}

	public static void GemVideoWatched()
	{
		// A counter with no property of its own; an unset key reads 0, so the first call stores 1.
		PlayerPrefs.SetInt("GemVideosWatched", PlayerPrefs.GetInt("GemVideosWatched") + 1);
	}

	// The secure store: each value kept with its checksum; one that fails the check reads as the default.
	public static int GetIntSecure(string key)
	{
		int value;
		// A missing value, a failed check or text that is no integer all read as 0.
		return int.TryParse(GetSecure(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static void SetIntSecure(string key, int value)
	{
		SetSecure(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static bool GetBoolSecure(string key, bool def = false)
	{
		string value = GetSecure(key);
		// A missing value or a failed check gives def; otherwise only "1" reads as true.
		return value == null ? def : value == "1";
	}

	public static void SetBoolSecure(string key, bool value)
	{
		SetSecure(key, value ? "1" : "0");
	}

	static string GetSecure(string key)
	{
		string stored = PlayerPrefs.GetString("Secure" + key);
		// Uses the last bar, so a value that itself contains '|' is still split where the checksum
		// starts.
		int bar = stored.LastIndexOf('|');
		// The checksum covers the key as well, so a value copied under another key fails the
		// check; an unset pref has no bar and also gives null.
		if (bar < 0 || stored.Substring(bar + 1) != Checksum(key, stored.Substring(0, bar)))
			return null;
		return stored.Substring(0, bar);
	}

	static void SetSecure(string key, string value)
	{
		// SetIntSecure("Gems", 30) stores "30|" plus the checksum of "Gems=30" under the key
		// "SecureGems".
		PlayerPrefs.SetString("Secure" + key, value + "|" + Checksum(key, value));
	}

	static string Checksum(string key, string value)
	{
		// The hash from AVUtility.Md5Sum over the key, '=', the value and a fixed suffix; both
		// writing and checking must build this same string.
		return AVUtility.Md5Sum(key + "=" + value + "/bmx");
	}

	/// <summary>
	/// Callers leave key out; the language fills it with the calling property's name.
	/// </summary>
	static int GetInt([CallerMemberName] string key = null) { return PlayerPrefs.GetInt(key); }
	static void SetInt(int value, [CallerMemberName] string key = null) { PlayerPrefs.SetInt(key, value); }
	static float GetFloat(float def, [CallerMemberName] string key = null) { return PlayerPrefs.GetFloat(key, def); }
	static void SetFloat(float value, [CallerMemberName] string key = null) { PlayerPrefs.SetFloat(key, value); }
	static bool GetBool([CallerMemberName] string key = null) { return PlayerPrefs.GetInt(key) == 1; }
	static void SetBool(bool value, [CallerMemberName] string key = null) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

	/// <summary>
	/// Counts the true flags; with no flags it returns 0.
	/// </summary>
	static int CountSet(params bool[] flags)
	{
		int count = 0;
		foreach (bool flag in flags)
		{
			if (flag)
				count++;
		}
		return count;
	}
}
