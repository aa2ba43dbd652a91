using System;
using System.Collections.Generic;

// The player's progress towards each achievement, kept in the secure store.
public static class Achievements
{
	/// <summary>
	/// Progress is kept as a float but saved as a whole number: 2.9 is stored as 2.
	/// </summary>
	private static readonly Dictionary<AchievementType, float> m_Progress = new Dictionary<AchievementType, float>();

	// What this run alone has added to each one-run achievement.
	private static readonly Dictionary<AchievementType, float> m_RunProgress = new Dictionary<AchievementType, float>();

	public static void AddProgressToAchievements(AchievementType type, float progress)
	{
		// A type not yet seen starts from 0.
		m_Progress[type] = GetProgress(type) + progress;
	}

	// One-run achievements (air time): the best single run counts.
	public static void AddProgressToSpecificAchievements(AchievementType type, float progress)
	{
		// For example, the best is 30 and this run adds 12, then 25. The run's total of 37 passes
		// 30, so progress becomes 37.
		float run;
		m_RunProgress.TryGetValue(type, out run);
		m_RunProgress[type] = run + progress;
		m_Progress[type] = Math.Max(GetProgress(type), run + progress);
	}

	// Achievements for an exact amount (the coins of one run): the amount replaces the progress.
	public static void AddExactProgressToAchievements(AchievementType type, int amount)
	{
		m_Progress[type] = amount;
	}

	public static void ResetOneRunAchievements()
	{
		// Call this between runs; without it, one run's totals carry into the next.
		m_RunProgress.Clear();
	}

	private static float GetProgress(AchievementType type)
	{
		float progress;
		m_Progress.TryGetValue(type, out progress);
		return progress;
	}

	public static void SaveAll()
	{
		foreach (KeyValuePair<AchievementType, float> achievement in m_Progress)
		{
			PlayerData.SetIntSecure("Achievement" + achievement.Key, (int)achievement.Value);
		}
	}

	public static void LoadAll()
	{
		m_Progress.Clear();
		foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
		{
			// Every value of the enum gets an entry, not just those saved.
			m_Progress[type] = PlayerData.GetIntSecure("Achievement" + type);
		}
	}
}
