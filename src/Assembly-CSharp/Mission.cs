/*
 * Tracks a rotating set of three active player missions, their progress, and the star-based rank
 * ladder that completed missions feed. Every Mission built registers itself in a shared list. The
 * fixed OneStarMissions table holds the definitions, and the static CurrentMissionA/B/C fields
 * hold indices into that table. Gameplay code reports events through AddProgressToMissions or
 * UpdateCurrentTile, which route them into the Progress setter of matching active missions; that
 * setter clamps progress and flags completion. CheckComplete, reached through
 * UpdateCurrentMissionSet or UpdateIndividualMission, turns a completed slot into stars, rank-ups
 * and coins, picks a replacement and advances the finished mission; SaveAll and LoadAll move this
 * state to and from PlayerData keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instance members describe one mission definition and its live progress. The static members hold
/// the shared slot, rank and persistence state, so all code works against one global mission
/// system.
/// </summary>
public class Mission
{
	/// <summary>
	/// The constructor runs before the object initializer assigns m_Name and the other fields, but
	/// the list stores only the reference, so those later assignments are still seen through it.
	/// </summary>
	public Mission()
	{
		// Every instance, including each OneStarMissions entry, joins m_MissionList, which
		// SaveAll, LoadAll and ResetOneRunMissions iterate. m_MissionList is declared above
		// OneStarMissions, and static initializers run in textual order, so the list already
		// exists when the table's constructors run.
		Mission.m_MissionList.Add(this);
	}

	public string Name
	{
		get
		{
			return this.m_Name;
		}
	}

	public MissionType Type
	{
		get
		{
			return this.m_MissionType;
		}
	}

	public string Description
	{
		get
		{
			return this.m_Description;
		}
	}

	public bool Loopable
	{
		get
		{
			return this.m_Loopable;
		}
	}

	/// <summary>
	/// Tier index into the rows of goalsAndStars. Stars, Goal, the Progress setter and the
	/// description text all read the row it selects, so it must stay below the row count, which is
	/// 4 for every table entry.
	/// </summary>
	public int TimesCompleted
	{
		get
		{
			return this.timesCompleted;
		}
		set
		{
			this.timesCompleted = value;
		}
	}

	/// <summary>
	/// Set by the Progress setter when the goal is reached, and cleared by CheckComplete when the
	/// mission moves to its next tier or restarts.
	/// </summary>
	public bool IsComplete
	{
		get
		{
			return this.isComplete;
		}
		set
		{
			this.isComplete = value;
		}
	}

	public float Progress
	{
		get
		{
			return this.m_Progress;
		}
		// A new value is accepted only while the mission is below its current goal, or when the
		// value is 0. So 0 works as a reset even on a completed mission, while any other write
		// after completion is ignored.
		set
		{
			// Goal of the current tier. Points-based types scale it by
			// GameData.ScoreMultipluerNoDouble exactly as the Goal property and
			// ResetOneRunMissions do, so the three must be kept in step.
			int goal = this.goalsAndStars[this.timesCompleted, 1];
			if (this.Type == MissionType.GainPointsWithMultiplier || this.Type == MissionType.GainPoints)
			{
				goal = this.goalsAndStars[this.timesCompleted, 1] * GameData.ScoreMultipluerNoDouble;
			}
			if (this.m_Progress < goal || value == 0f)
			{
				// Any accepted write marks the mission for the next Save; rejected writes leave it
				// unmarked.
				this.m_IsDirty = true;
				this.m_Progress = value;
				// Example: goal 25 and stored progress 24. Adding 3 stores 27, which reaches the
				// goal, so the block below runs and clamps the value back to 25.
				if (this.m_Progress >= goal)
				{
					// Skip is a one-shot flag. It only changes the analytics label for this
					// completion and is cleared, so the next completion reports as "Completed".
					if (this.Skip)
					{
						this.Skip = false;
						GoogleAnalytics.Instance.LogEvent("Mission", "Skipped", this.m_Name + "-" + this.goalsAndStars[this.timesCompleted, 0], 1L);
					}
					else
					{
						GoogleAnalytics.Instance.LogEvent("Mission", "Completed", this.m_Name + "-" + this.goalsAndStars[this.timesCompleted, 0], 1L);
					}
					// Clamping keeps stored and saved progress equal to the goal. It also makes
					// the first condition above reject further increments.
					this.m_Progress = goal;
					// isComplete stays true until CheckComplete moves the mission on; the reset to
					// 0 there does not clear it.
					this.isComplete = true;
					// The text is built from the tier just finished, because timesCompleted has
					// not advanced yet.
					NMenuManager.Manager.SendNotification("Mission Complete", Mission.GenerateDescriptionFromMission(this));
					GameAudioController.PlayUIUnlock();
					// This class sets CompletedAMission but never clears it.
					Mission.CompletedAMission = true;
				}
			}
		}
	}

	/// <summary>
	/// Target for the current tier. For GainPoints and GainPointsWithMultiplier the stored value is
	/// multiplied by GameData.ScoreMultipluerNoDouble each time it is read.
	/// </summary>
	public int Goal
	{
		get
		{
			if (this.Type == MissionType.GainPointsWithMultiplier || this.Type == MissionType.GainPoints)
			{
				return this.goalsAndStars[this.timesCompleted, 1] * GameData.ScoreMultipluerNoDouble;
			}
			return this.goalsAndStars[this.timesCompleted, 1];
		}
	}

	public int Cost
	{
		get
		{
			return this.m_Cost;
		}
	}

	/// <summary>
	/// Column 0 of the current tier row. It is the number of stars CheckComplete awards when this
	/// tier is finished, and the value checked against the rank-based star cap when picking new
	/// missions.
	/// </summary>
	public int Stars
	{
		get
		{
			return this.goalsAndStars[this.timesCompleted, 0];
		}
	}

	/// <summary>
	/// Each mission writes only if it is marked dirty, and rank data only under its own flag.
	/// Repeated calls therefore write nothing when nothing has changed.
	/// </summary>
	public static void SaveAll()
	{
		foreach (Mission mission in Mission.m_MissionList)
		{
			mission.Save();
		}
		Mission.SaveRank();
	}

	/// <summary>
	/// Overwrites progress, tier and completion flag of every registered mission, then rank data,
	/// then achievements. It does not touch the slot indices; UpdateCurrentMissionSet reads those.
	/// </summary>
	public static void LoadAll()
	{
		foreach (Mission mission in Mission.m_MissionList)
		{
			mission.Load();
		}
		Mission.LoadRank();
		Achievements.LoadAll();
	}

	/// <summary>
	/// Clears unfinished progress of one-run missions so it never carries into the next run.
	/// Completed ones keep their clamped value, so CheckComplete can still award them.
	/// </summary>
	public static void ResetOneRunMissions()
	{
		foreach (Mission mission in Mission.m_MissionList)
		{
			// Same goal computation as the Progress setter. It is recomputed here because this
			// loop writes m_Progress directly: no completion logic runs and m_IsDirty is not set.
			int goal = mission.goalsAndStars[mission.timesCompleted, 1];
			if (mission.m_MissionType == MissionType.GainPointsWithMultiplier || mission.m_MissionType == MissionType.GainPoints)
			{
				goal = mission.goalsAndStars[mission.timesCompleted, 1] * GameData.ScoreMultipluerNoDouble;
			}
			if (mission.m_OneRun && mission.m_Progress < goal)
			{
				mission.m_Progress = 0f;
			}
		}
	}

	/// <summary>
	/// Reloads all three slots, fills in defaults for a fresh save, then resolves any completed
	/// slot. Slots are checked in the order A, B, C. Each replacement is written into its static
	/// field at once through the ref parameter, so later slots already see earlier replacements
	/// when active missions are excluded from the candidate pool.
	/// </summary>
	public static void UpdateCurrentMissionSet()
	{
		Mission.CurrentMissionA = PlayerData.GetIntSecure("CurrentMissionA");
		Mission.CurrentMissionB = PlayerData.GetIntSecure("CurrentMissionB");
		Mission.CurrentMissionC = PlayerData.GetIntSecure("CurrentMissionC");
		// If both A and B read 0 they would point at the same mission, so B is moved to index 1
		// and persisted. C is moved to 2 in the same way, which gives slots 0, 1 and 2 on a new
		// save.
		if (Mission.CurrentMissionA == 0 && Mission.CurrentMissionB == 0)
		{
			Mission.CurrentMissionB = 1;
			PlayerData.SetIntSecure("CurrentMissionB", 1);
		}
		if (Mission.CurrentMissionA == 0 && Mission.CurrentMissionC == 0)
		{
			Mission.CurrentMissionC = 2;
			PlayerData.SetIntSecure("CurrentMissionC", 2);
		}
		Mission.CheckComplete(ref Mission.CurrentMissionA, "CurrentMissionA");
		Mission.CheckComplete(ref Mission.CurrentMissionB, "CurrentMissionB");
		Mission.CheckComplete(ref Mission.CurrentMissionC, "CurrentMissionC");
		// Marks rank data for the next SaveRank even when no slot completed.
		Mission.M_IsRankDirty = true;
	}

	/// <summary>
	/// Counts each map cell at most once. CheckedForMission is set only when the cell has one of
	/// the handled types, so other cells are examined again on later calls.
	/// </summary>
	public static void UpdateCurrentTile()
	{
		if (!GameData.PlayerCurrentCell.CheckedForMission)
		{
			// Tunnel starts and underpass starts both count as one tunnel for GoThroughTunnel
			// missions.
			if (GameData.PlayerCurrentCell.CellType == enCellType.Tunnel_Start || GameData.PlayerCurrentCell.CellType == enCellType.Underpass_Start)
			{
				Mission.AddProgressToMissions(MissionType.GoThroughTunnel, 1f);
				GameData.PlayerCurrentCell.CheckedForMission = true;
			}
			// All three broken-bridge variants count toward CrossBrokenBridge missions.
			if (GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge || GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge_Left || GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge_Right)
			{
				Mission.AddProgressToMissions(MissionType.CrossBrokenBridge, 1f);
				GameData.PlayerCurrentCell.CheckedForMission = true;
			}
		}
	}

	/// <summary>
	/// Refreshes one slot: pos 0 is A, 1 is B, and any other value is C. Unlike
	/// UpdateCurrentMissionSet, the 1 and 2 defaults here are applied only in memory. The slot key
	/// is written only if CheckComplete replaces the mission.
	/// </summary>
	public static void UpdateIndividualMission(int pos)
	{
		if (pos == 0)
		{
			Mission.CurrentMissionA = PlayerData.GetIntSecure("CurrentMissionA");
			Mission.CheckComplete(ref Mission.CurrentMissionA, "CurrentMissionA");
		}
		else if (pos == 1)
		{
			Mission.CurrentMissionB = PlayerData.GetIntSecure("CurrentMissionB");
			// Compares against whatever CurrentMissionA holds in memory, because slot A is not
			// reread on this path.
			if (Mission.CurrentMissionA == 0 && Mission.CurrentMissionB == 0)
			{
				Mission.CurrentMissionB = 1;
			}
			Mission.CheckComplete(ref Mission.CurrentMissionB, "CurrentMissionB");
		}
		else
		{
			Mission.CurrentMissionC = PlayerData.GetIntSecure("CurrentMissionC");
			if (Mission.CurrentMissionA == 0 && Mission.CurrentMissionC == 0)
			{
				Mission.CurrentMissionC = 2;
			}
			Mission.CheckComplete(ref Mission.CurrentMissionC, "CurrentMissionC");
		}
	}

	/// <summary>
	/// Resolves one slot. If its mission is complete, it pays the tier's stars toward rank, draws a
	/// replacement for the slot, then advances or restarts the finished mission. currentMission is
	/// a ref to one of the CurrentMission statics, so assigning it changes the slot directly. The
	/// saves at the end run whether or not anything completed.
	/// </summary>
	private static void CheckComplete(ref int currentMission, string MissionString)
	{
		// An index at or past the table length is treated as an empty slot and skipped instead of
		// indexed.
		if (currentMission < Mission.OneStarMissions.Length && Mission.OneStarMissions[currentMission].IsComplete)
		{
			// Resets progress of the finished tier; the setter always accepts 0. IsComplete stays
			// set, which also keeps this mission out of the candidate pool below.
			Mission.OneStarMissions[currentMission].Progress = 0f;
			// One pass per star of the finished tier, so one mission can cross more than one rank
			// boundary. Example: rank index 0 needs 3 stars. With StarsInRank 2 and a 2-star tier,
			// the first star reaches 3 and ranks up, setting StarsInRank back to 0 and paying 200
			// coins; the second star leaves StarsInRank at 1.
			for (int i = 0; i < Mission.OneStarMissions[currentMission].Stars; i++)
			{
				Mission.StarsInRank++;
				Mission.M_IsRankDirty = true;
				if (Mission.StarsInRank >= Mission.Ranks[Mission.CurrentRank].StarsInLevel)
				{
					// Ranks whose Reward is Multiplier raise CurrentMultiplier. MysteryBox ranks
					// add nothing here beyond their coins.
					if (Mission.Ranks[Mission.CurrentRank].Reward == Mission.RankRewards.Multiplier)
					{
						Mission.CurrentMultiplier++;
					}
					// The coin reward goes into the spendable balance, which is then copied to
					// PlayerData.Coins.
					GameData.CoinsToSpend += Mission.Ranks[Mission.CurrentRank].CoinReward;
					PlayerData.Coins = GameData.CoinsToSpend;
					// The rank index stops at the last entry. At that rank, each further fill of
					// StarsInLevel still pays coins and resets StarsInRank, but no RankUp
					// achievement progress is added.
					if (Mission.Ranks.Length > Mission.CurrentRank + 1)
					{
						Mission.CurrentRank++;
						Achievements.AddProgressToAchievements(AchievementType.RankUp, 1f);
					}
					Mission.StarsInRank = 0;
					// Feeds GainRank missions in any slot. If that completes one, its payout
					// happens when its own slot is checked; a slot already checked in this pass
					// waits for the next call.
					Mission.AddProgressToMissions(MissionType.GainRank, 1f);
				}
			}
			// Kept because currentMission is overwritten with the replacement below.
			int completedMission = currentMission;
			List<int> candidates = new List<int>();
			List<int> loopableCandidates = new List<int>();
			// Builds two pools from missions that are neither complete nor in any slot. Candidates
			// fit the current star cap and still have a higher tier, or have only one tier. The
			// fallback pool holds loopable missions that fail those tests.
			for (int j = 0; j < Mission.OneStarMissions.Length; j++)
			{
				if (!Mission.OneStarMissions[j].IsComplete && Mission.CurrentMissionA != j && Mission.CurrentMissionB != j && Mission.CurrentMissionC != j)
				{
					// Star cap by rank index: 1 below 5, 2 from 5 on, 3 from 10 on. In every table
					// entry Stars equals the tier number, so a mission at 4 stars or at its last
					// tier never enters the first pool.
					int maxStars = 1;
					if (Mission.CurrentRank >= 5)
					{
						maxStars = 2;
					}
					if (Mission.CurrentRank >= 10)
					{
						maxStars = 3;
					}
					// The GetLength(0) == 1 clause exists because a single-tier mission has no
					// higher tier and would otherwise never qualify.
					if (Mission.OneStarMissions[j].Stars <= maxStars && (Mission.OneStarMissions[j].timesCompleted < Mission.OneStarMissions[j].goalsAndStars.GetLength(0) - 1 || Mission.OneStarMissions[j].goalsAndStars.GetLength(0) == 1))
					{
						candidates.Add(j);
					}
					else if (Mission.OneStarMissions[j].Loopable)
					{
						loopableCandidates.Add(j);
					}
				}
			}
			// The normal pool is used whenever it has entries. Random.Range with int arguments
			// excludes its upper bound, so the drawn index is within the list.
			if (candidates.Count > 0)
			{
				PlayerData.ShowingNewMissionTag = true;
				currentMission = candidates[UnityEngine.Random.Range(0, candidates.Count)];
				// The replacement starts from zero progress, whatever was saved for it before.
				Mission.OneStarMissions[currentMission].Progress = 0f;
				// The new index is persisted under the slot's own key, for example
				// "CurrentMissionB".
				PlayerData.SetIntSecure(MissionString, currentMission);
			}
			else
			{
				PlayerData.ShowingNewMissionTag = true;
				// Fallback draw from the loopable pool.
				currentMission = loopableCandidates[UnityEngine.Random.Range(0, loopableCandidates.Count)];
				Mission.OneStarMissions[currentMission].Progress = 0f;
				PlayerData.SetIntSecure(MissionString, currentMission);
			}
			// Moves to the next tier only when another row exists. Progress is reset before
			// TimesCompleted is increased, so the setter's goal lookup still uses the old, valid
			// row.
			if (Mission.OneStarMissions[completedMission].timesCompleted < Mission.OneStarMissions[completedMission].goalsAndStars.GetLength(0) - 1)
			{
				Mission.OneStarMissions[completedMission].IsComplete = false;
				Mission.OneStarMissions[completedMission].Progress = 0f;
				Mission.OneStarMissions[completedMission].TimesCompleted++;
				Achievements.AddProgressToAchievements(AchievementType.CompleteMission, 1f);
			}
			else if (Mission.OneStarMissions[completedMission].Loopable)
			{
				// A loopable mission on its last tier restarts that same tier. A non-loopable one
				// stays complete, and the filter above then never picks it again.
				Mission.OneStarMissions[completedMission].IsComplete = false;
				Mission.OneStarMissions[completedMission].Progress = 0f;
				Achievements.AddProgressToAchievements(AchievementType.CompleteMission, 1f);
			}
			// Writes the same replacement index again after the finished mission's state has
			// changed.
			PlayerData.SetIntSecure(MissionString, currentMission);
		}
		// Runs on every call, so each slot refresh also flushes dirty missions, rank data and
		// achievements.
		Mission.SaveAll();
		Achievements.SaveAll();
	}

	/// <summary>
	/// Writes only dirty missions, under keys built from m_Name, so each name must be unique or
	/// missions overwrite one another. Progress is truncated to an int: 12.7 seconds of gliding is
	/// stored as 12.
	/// </summary>
	private void Save()
	{
		if (this.m_IsDirty)
		{
			this.m_IsDirty = false;
			PlayerData.SetIntSecure("M" + this.m_Name, (int)this.m_Progress);
			PlayerData.SetIntSecure("TimesCompletedM" + this.m_Name, this.timesCompleted);
			PlayerData.SetBoolSecure("CompletedM" + this.m_Name, this.isComplete);
		}
	}

	/// <summary>
	/// Reads the same three keys Save writes; the dirty flag is left as it is.
	/// </summary>
	private void Load()
	{
		this.m_Progress = PlayerData.GetIntSecure("M" + this.m_Name);
		this.timesCompleted = PlayerData.GetIntSecure("TimesCompletedM" + this.m_Name);
		this.isComplete = PlayerData.GetBoolSecure("CompletedM" + this.m_Name);
	}

	/// <summary>
	/// The multiplier is saved as the rank index capped at 35, not as CurrentMultiplier, and
	/// LoadRank reads that value back into CurrentMultiplier. Example: rank index 40 saves 35, rank
	/// index 12 saves 12.
	/// </summary>
	private static void SaveRank()
	{
		if (Mission.M_IsRankDirty)
		{
			Mission.M_IsRankDirty = false;
			PlayerData.SetIntSecure("CurrentRank", Mission.CurrentRank);
			PlayerData.SetIntSecure("CurrentMultiplier", (Mission.CurrentRank < 35) ? Mission.CurrentRank : 35);
			PlayerData.SetIntSecure("StarsInRank", Mission.StarsInRank);
		}
	}

	private static void LoadRank()
	{
		Mission.CurrentMultiplier = PlayerData.GetIntSecure("CurrentMultiplier");
		Mission.CurrentRank = PlayerData.GetIntSecure("CurrentRank");
		Mission.StarsInRank = PlayerData.GetIntSecure("StarsInRank");
	}

	/// <summary>
	/// Builds player-facing text for the current tier. It combines a phrase chosen by type, the
	/// tier goal formatted with "N0" (group separators, no decimals, in the current culture) and a
	/// one-run suffix. Example: "Mission 1" at tier 0 gives "Spend 5 seconds Gliding in one run."
	/// </summary>
	public static string GenerateDescriptionFromMission(Mission mission)
	{
		string text = string.Empty;
		switch (mission.m_MissionType)
		{
		case MissionType.CollectCoins:
			text = "Collect " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " coins";
			break;
		case MissionType.RunDistance:
			text = "Ride " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " meters";
			break;
		// Points goals are scaled by the same factor as Goal, so the text matches the target the
		// setter checks.
		case MissionType.GainPoints:
			text = "Score " + (mission.goalsAndStars[mission.timesCompleted, 1] * GameData.ScoreMultipluerNoDouble).ToString("N0") + " points";
			break;
		case MissionType.GainPointsWithMultiplier:
			text = "Score " + (mission.goalsAndStars[mission.timesCompleted, 1] * GameData.ScoreMultipluerNoDouble).ToString("N0") + " points with 2X multiplier";
			break;
		case MissionType.Jumps:
			text = "Jump " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " times";
			break;
		case MissionType.PlayGame:
			text = "Ride " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " times";
			break;
		case MissionType.PickupWithMagnet:
			text = "Collect " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " coins with Magnet Powerup";
			break;
		case MissionType.PickupWithCoinMultiplier:
			text = "Collect " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " coins with Coin Multiplier Powerup";
			break;
		case MissionType.SecondsInClouds:
			text = "Spend " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " seconds Gliding";
			break;
		case MissionType.GrindForSeconds:
			text = "Spend " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " seconds Grinding";
			break;
		case MissionType.DistanceWithoutPowerup:
			text = "Ride " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " meters without collecting a Powerup";
			break;
		case MissionType.DistanceWithoutCoins:
			text = "Ride " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " meters without collecting any Coins";
			break;
		case MissionType.DistanceWithBMX:
			text = "Ride " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " meters on BMX";
			break;
		case MissionType.DistanceWithChopper:
			text = "Ride " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " meters on Chopper";
			break;
		case MissionType.UseHelmet:
			text = "Use " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Hover(s)";
			break;
		case MissionType.PickupWithGlider:
			text = "Collect " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " coins whilst Gliding";
			break;
		case MissionType.HitMegaRamp:
			text = "Jump off " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Mega Ramp(s)";
			break;
		case MissionType.GoThroughTunnel:
			text = "Go over/through " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " tunnels";
			break;
		case MissionType.VisitPark:
			text = "Visit the Park " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " times";
			break;
		case MissionType.CrossBrokenBridge:
			text = "Cross " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Broken Bridge(s)";
			break;
		case MissionType.PurchaseAndUseDeathRocket:
			text = "Use " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Bonus Blast(s)";
			break;
		case MissionType.PurchaseAndUseSuperBoost:
			text = "Use " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Super Boost(s)";
			break;
		case MissionType.PurchaseAnItem:
			text = "Purchase " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Item(s) from the Shop";
			break;
		case MissionType.GainRank:
			text = "Gain " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Rank(s)";
			break;
		case MissionType.BeatFriendsScore:
			text = "Beat " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Friends Score(s)";
			break;
		case MissionType.Revive:
			text = "Revive " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Times";
			break;
		case MissionType.DoubleJump:
			text = "Double Jump " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Times";
			break;
		case MissionType.PickUpPowerup:
			text = "Pick Up " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Powerups";
			break;
		case MissionType.CollectCoinsWithGlider:
			text = "Collect " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Coins Whilst Gliding";
			break;
		case MissionType.Spring:
			text = "Bounce Off " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Spring(s)";
			break;
		case MissionType.ChangeLanes:
			text = "Change Lanes " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Time(s)";
			break;
		// Some types use a fixed sentence with no number.
		case MissionType.ShareOnFacebook:
			text = "Share Score On Facebook";
			break;
		case MissionType.Slide:
			text = "Slide (swipe down) " + mission.goalsAndStars[mission.timesCompleted, 1].ToString("N0") + " Time(s)";
			break;
		case MissionType.RideAsMax:
			text = "Drive As Max";
			break;
		case MissionType.RideAsAmy:
			text = "Drive As Amy";
			break;
		case MissionType.RideAsJosh:
			text = "Drive As Josh";
			break;
		case MissionType.RideAsLeon:
			text = "Drive As Leon";
			break;
		case MissionType.RideAsNinja:
			text = "Drive As Ninja";
			break;
		case MissionType.RideAsCharlie:
			text = "Drive As Charlie";
			break;
		case MissionType.RideAsRoboy:
			text = "Drive As Roboy";
			break;
		case MissionType.RideAsJohnny:
			text = "Drive As Johnny";
			break;
		case MissionType.NoMoreMissions:
			text = "More Missions Coming Soon";
			break;
		// Types with no case fall back to the enum name, a colon, the raw goal and the word
		// "units".
		default:
			text = string.Concat(new object[]
			{
				mission.m_MissionType,
				": ",
				mission.goalsAndStars[mission.timesCompleted, 1],
				" units"
			});
			break;
		}
		// Every branch gets the same ending: a period, or " in one run." for missions whose
		// progress ResetOneRunMissions clears.
		return text + ((!mission.m_OneRun) ? "." : " in one run.");
	}

	/// <summary>
	/// Sends one event to all three slots. Each slot whose mission has the given type gets the full
	/// amount, so two slots of the same type both advance.
	/// </summary>
	public static void AddProgressToMissions(MissionType type, float progress)
	{
		Mission.AddMissionProgressInner(type, progress, Mission.CurrentMissionA);
		Mission.AddMissionProgressInner(type, progress, Mission.CurrentMissionB);
		Mission.AddMissionProgressInner(type, progress, Mission.CurrentMissionC);
	}

	private static void AddMissionProgressInner(MissionType type, float progress, int currentMission)
	{
		// Out-of-range slot indices are ignored.
		if (currentMission < Mission.OneStarMissions.Length && Mission.OneStarMissions[currentMission].m_MissionType == type)
		{
			// The += reads Progress and writes the sum back through the setter, so clamping,
			// completion and the dirty flag all apply.
			Mission.OneStarMissions[currentMission].Progress += progress;
		}
	}

	/// <summary>
	/// Set by the Progress setter whenever any mission completes.
	/// </summary>
	public static bool CompletedAMission = false;

	/// <summary>
	/// Index into Ranks, not the displayed rank number; index 0 is "RANK 1".
	/// </summary>
	public static int CurrentRank = 0;

	/// <summary>
	/// Raised by CheckComplete on Multiplier ranks, and loaded from the capped value SaveRank
	/// stores.
	/// </summary>
	public static int CurrentMultiplier = 0;

	/// <summary>
	/// Stars collected toward the current rank's StarsInLevel; reset to 0 on each rank-up.
	/// </summary>
	public static int StarsInRank = 0;

	/// <summary>
	/// Slot indices into OneStarMissions, persisted under "CurrentMissionA", "CurrentMissionB" and
	/// "CurrentMissionC". Reordering or removing table entries changes which mission a saved index
	/// refers to.
	/// </summary>
	public static int CurrentMissionA = 0;

	public static int CurrentMissionB = 0;

	public static int CurrentMissionC = 0;

	public static int MissionsCompleted = 0;

	/// <summary>
	/// Registry filled by the constructor. It must stay declared above OneStarMissions so it is
	/// initialized first.
	/// </summary>
	public static List<Mission> m_MissionList = new List<Mission>();

	public static List<int> MissionSetsCompletedThisRun = new List<int>();

	private string m_Name = "INVALID NAME";

	/// <summary>
	/// One row per tier, indexed by timesCompleted. Column 0 is the number of stars the tier awards
	/// and column 1 is its goal.
	/// </summary>
	private int[,] goalsAndStars;

	private string m_Description = "INVALID DESC";

	private bool m_Loopable = false;

	/// <summary>
	/// A float so time-based goals can gather fractions; Save stores it truncated to an int.
	/// </summary>
	private float m_Progress = 0f;

	/// <summary>
	/// Current tier, meaning the row of goalsAndStars in use.
	/// </summary>
	private int timesCompleted = 0;

	private bool isComplete = false;

	private int m_Cost;

	private MissionType m_MissionType;

	/// <summary>
	/// Set when rank-related state changes. SaveRank writes only while it is set and then clears
	/// it.
	/// </summary>
	public static bool M_IsRankDirty = false;

	/// <summary>
	/// One-run missions lose unfinished progress in ResetOneRunMissions and get the " in one run."
	/// suffix in their text.
	/// </summary>
	private bool m_OneRun = false;

	/// <summary>
	/// Set by accepted Progress writes, and written and cleared by Save.
	/// </summary>
	private bool m_IsDirty = false;

	/// <summary>
	/// Public one-shot flag that only selects the "Skipped" analytics label for the next
	/// completion.
	/// </summary>
	public bool Skip = false;

	private int m_Loop_Stars = 4;

	/// <summary>
	/// One step of the rank ladder. StarsInLevel is the number of stars needed to leave it and
	/// CoinReward is the coins paid at that moment.
	/// </summary>
	public class Rank
	{
		public string Name = "INVALID NAME";

		public int StarsInLevel = 1;

		public int CoinReward = 200;

		/// <summary>
		/// Defaults to Multiplier, the first enum member, for ranks that do not set it.
		/// </summary>
		public Mission.RankRewards Reward;
	}

	public enum RankRewards
	{
		Multiplier,
		MysteryBox
	}

	/// <summary>
	/// The mission pool. An entry's array index is what the slots store, and its m_Name is its
	/// save-key prefix. Every entry has four tiers worth 1 to 4 stars and is loopable. Entries that
	/// leave m_MissionType unset get the enum's default value.
	/// </summary>
	public static Mission[] OneStarMissions = new Mission[]
	{
		new Mission
		{
			// Renaming an entry changes its PlayerData keys, so progress saved under the old name
			// is no longer read.
			m_Name = "Mission 1",
			goalsAndStars = new int[,]
			{
				{
					1,
					5
				},
				{
					2,
					10
				},
				{
					3,
					15
				},
				{
					4,
					30
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.SecondsInClouds,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 6",
			goalsAndStars = new int[,]
			{
				{
					1,
					250
				},
				{
					2,
					500
				},
				{
					3,
					800
				},
				{
					4,
					1000
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 27",
			goalsAndStars = new int[,]
			{
				{
					1,
					25
				},
				{
					2,
					50
				},
				{
					3,
					75
				},
				{
					4,
					100
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.Jumps,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 2",
			goalsAndStars = new int[,]
			{
				{
					1,
					60
				},
				{
					2,
					120
				},
				{
					3,
					180
				},
				{
					4,
					360
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.SecondsInClouds
		},
		new Mission
		{
			m_Name = "Mission 3",
			goalsAndStars = new int[,]
			{
				{
					1,
					30
				},
				{
					2,
					60
				},
				{
					3,
					90
				},
				{
					4,
					120
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GrindForSeconds
		},
		new Mission
		{
			m_Name = "Mission 4",
			goalsAndStars = new int[,]
			{
				{
					1,
					10
				},
				{
					2,
					15
				},
				{
					3,
					20
				},
				{
					4,
					30
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GrindForSeconds,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 5",
			goalsAndStars = new int[,]
			{
				{
					1,
					2500
				},
				{
					2,
					5000
				},
				{
					3,
					8000
				},
				{
					4,
					10000
				}
			},
			m_Loopable = true,
			m_Cost = 500
		},
		new Mission
		{
			m_Name = "Mission 7",
			goalsAndStars = new int[,]
			{
				{
					1,
					5
				},
				{
					2,
					10
				},
				{
					3,
					15
				},
				{
					4,
					20
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.UseHelmet
		},
		new Mission
		{
			m_Name = "Mission 8",
			goalsAndStars = new int[,]
			{
				{
					1,
					2
				},
				{
					2,
					4
				},
				{
					3,
					6
				},
				{
					4,
					8
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.UseHelmet,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 11",
			goalsAndStars = new int[,]
			{
				{
					1,
					100
				},
				{
					2,
					200
				},
				{
					3,
					300
				},
				{
					4,
					400
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PickupWithMagnet,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 12",
			goalsAndStars = new int[,]
			{
				{
					1,
					1000
				},
				{
					2,
					2000
				},
				{
					3,
					3000
				},
				{
					4,
					5000
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PickupWithMagnet
		},
		new Mission
		{
			m_Name = "Mission 14",
			goalsAndStars = new int[,]
			{
				{
					1,
					5000 * GameData.ScoreMultipluerNoDouble
				},
				{
					2,
					10000 * GameData.ScoreMultipluerNoDouble
				},
				{
					3,
					40000 * GameData.ScoreMultipluerNoDouble
				},
				{
					4,
					120000 * GameData.ScoreMultipluerNoDouble
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GainPoints,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 15",
			goalsAndStars = new int[,]
			{
				{
					1,
					25000 * GameData.ScoreMultipluerNoDouble
				},
				{
					2,
					50000 * GameData.ScoreMultipluerNoDouble
				},
				{
					3,
					200000 * GameData.ScoreMultipluerNoDouble
				},
				{
					4,
					500000 * GameData.ScoreMultipluerNoDouble
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GainPoints
		},
		new Mission
		{
			m_Name = "Mission 16",
			goalsAndStars = new int[,]
			{
				{
					1,
					5000 * GameData.ScoreMultipluerNoDouble
				},
				{
					2,
					10000 * GameData.ScoreMultipluerNoDouble
				},
				{
					3,
					50000 * GameData.ScoreMultipluerNoDouble
				},
				{
					4,
					100000 * GameData.ScoreMultipluerNoDouble
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GainPointsWithMultiplier
		},
		new Mission
		{
			m_Name = "Mission 17",
			goalsAndStars = new int[,]
			{
				{
					1,
					1000 * GameData.ScoreMultipluerNoDouble
				},
				{
					2,
					2000 * GameData.ScoreMultipluerNoDouble
				},
				{
					3,
					10000 * GameData.ScoreMultipluerNoDouble
				},
				{
					4,
					15000 * GameData.ScoreMultipluerNoDouble
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GainPointsWithMultiplier,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 18",
			goalsAndStars = new int[,]
			{
				{
					1,
					2
				},
				{
					2,
					4
				},
				{
					3,
					6
				},
				{
					4,
					8
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GoThroughTunnel,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 19",
			goalsAndStars = new int[,]
			{
				{
					1,
					5
				},
				{
					2,
					10
				},
				{
					3,
					20
				},
				{
					4,
					25
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.GoThroughTunnel
		},
		new Mission
		{
			m_Name = "Mission 21",
			goalsAndStars = new int[,]
			{
				{
					1,
					1
				},
				{
					2,
					5
				},
				{
					3,
					10
				},
				{
					4,
					15
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PurchaseAndUseSuperBoost
		},
		new Mission
		{
			m_Name = "Mission 22",
			goalsAndStars = new int[,]
			{
				{
					1,
					1
				},
				{
					2,
					5
				},
				{
					3,
					10
				},
				{
					4,
					15
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PurchaseAndUseDeathRocket
		},
		new Mission
		{
			m_Name = "Mission 23",
			goalsAndStars = new int[,]
			{
				{
					1,
					1
				},
				{
					2,
					10
				},
				{
					3,
					15
				},
				{
					4,
					20
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PurchaseAnItem
		},
		new Mission
		{
			m_Name = "Mission 24",
			goalsAndStars = new int[,]
			{
				{
					1,
					2
				},
				{
					2,
					5
				},
				{
					3,
					10
				},
				{
					4,
					15
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.CrossBrokenBridge
		},
		new Mission
		{
			m_Name = "Mission 25",
			goalsAndStars = new int[,]
			{
				{
					1,
					1
				},
				{
					2,
					2
				},
				{
					3,
					3
				},
				{
					4,
					4
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.CrossBrokenBridge,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 26",
			goalsAndStars = new int[,]
			{
				{
					1,
					50
				},
				{
					2,
					100
				},
				{
					3,
					200
				},
				{
					4,
					300
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.Jumps
		},
		new Mission
		{
			m_Name = "Mission 28",
			goalsAndStars = new int[,]
			{
				{
					1,
					50
				},
				{
					2,
					100
				},
				{
					3,
					200
				},
				{
					4,
					300
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.Slide
		},
		new Mission
		{
			m_Name = "Mission 29",
			goalsAndStars = new int[,]
			{
				{
					1,
					25
				},
				{
					2,
					50
				},
				{
					3,
					75
				},
				{
					4,
					100
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.Slide,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 30",
			goalsAndStars = new int[,]
			{
				{
					1,
					1
				},
				{
					2,
					3
				},
				{
					3,
					5
				},
				{
					4,
					10
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.HitMegaRamp
		},
		new Mission
		{
			m_Name = "Mission 31",
			goalsAndStars = new int[,]
			{
				{
					1,
					5
				},
				{
					2,
					10
				},
				{
					3,
					15
				},
				{
					4,
					20
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PlayGame
		},
		new Mission
		{
			m_Name = "Mission 35",
			goalsAndStars = new int[,]
			{
				{
					1,
					1
				},
				{
					2,
					5
				},
				{
					3,
					7
				},
				{
					4,
					10
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.Revive
		},
		new Mission
		{
			m_Name = "Mission 37",
			goalsAndStars = new int[,]
			{
				{
					1,
					10
				},
				{
					2,
					20
				},
				{
					3,
					30
				},
				{
					4,
					40
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.DoubleJump,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 38",
			goalsAndStars = new int[,]
			{
				{
					1,
					25
				},
				{
					2,
					50
				},
				{
					3,
					100
				},
				{
					4,
					200
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.DoubleJump
		},
		new Mission
		{
			m_Name = "Mission 39",
			goalsAndStars = new int[,]
			{
				{
					1,
					10
				},
				{
					2,
					25
				},
				{
					3,
					50
				},
				{
					4,
					100
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PickUpPowerup
		},
		new Mission
		{
			m_Name = "Mission 40",
			goalsAndStars = new int[,]
			{
				{
					1,
					5
				},
				{
					2,
					10
				},
				{
					3,
					20
				},
				{
					4,
					30
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.PickUpPowerup,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 41",
			goalsAndStars = new int[,]
			{
				{
					1,
					35
				},
				{
					2,
					50
				},
				{
					3,
					70
				},
				{
					4,
					100
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.CollectCoinsWithGlider,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 42",
			goalsAndStars = new int[,]
			{
				{
					1,
					200
				},
				{
					2,
					500
				},
				{
					3,
					1000
				},
				{
					4,
					2500
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.CollectCoinsWithGlider
		},
		new Mission
		{
			m_Name = "Mission 43",
			goalsAndStars = new int[,]
			{
				{
					1,
					5
				},
				{
					2,
					10
				},
				{
					3,
					15
				},
				{
					4,
					20
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.Spring,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 44",
			goalsAndStars = new int[,]
			{
				{
					1,
					20
				},
				{
					2,
					40
				},
				{
					3,
					60
				},
				{
					4,
					80
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.Spring
		},
		new Mission
		{
			m_Name = "Mission 45",
			goalsAndStars = new int[,]
			{
				{
					1,
					20
				},
				{
					2,
					50
				},
				{
					3,
					75
				},
				{
					4,
					200
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.ChangeLanes,
			m_OneRun = true
		},
		new Mission
		{
			m_Name = "Mission 46",
			goalsAndStars = new int[,]
			{
				{
					1,
					100
				},
				{
					2,
					250
				},
				{
					3,
					500
				},
				{
					4,
					1000
				}
			},
			m_Loopable = true,
			m_Cost = 500,
			m_MissionType = MissionType.ChangeLanes
		}
	};

	/// <summary>
	/// The rank ladder, indexed by CurrentRank. The first 35 entries leave Reward unset, so they
	/// give a multiplier step, and the rest give MysteryBox. StarsInLevel rises from 3 to 15 and
	/// reaches 30 near the end. Once reached, the final entry is the one CheckComplete keeps
	/// repeating.
	/// </summary>
	public static Mission.Rank[] Ranks = new Mission.Rank[]
	{
		new Mission.Rank
		{
			// CheckComplete compares StarsInLevel with StarsInRank after each awarded star, and
			// adds CoinReward to the spendable balance on rank-up.
			Name = "RANK 1",
			StarsInLevel = 3,
			CoinReward = 200
		},
		new Mission.Rank
		{
			Name = "RANK 2",
			StarsInLevel = 3,
			CoinReward = 200
		},
		new Mission.Rank
		{
			Name = "RANK 3",
			StarsInLevel = 4,
			CoinReward = 200
		},
		new Mission.Rank
		{
			Name = "RANK 4",
			StarsInLevel = 4,
			CoinReward = 200
		},
		new Mission.Rank
		{
			Name = "RANK 5",
			StarsInLevel = 4,
			CoinReward = 400
		},
		new Mission.Rank
		{
			Name = "RANK 6",
			StarsInLevel = 5,
			CoinReward = 400
		},
		new Mission.Rank
		{
			Name = "RANK 7",
			StarsInLevel = 5,
			CoinReward = 400
		},
		new Mission.Rank
		{
			Name = "RANK 8",
			StarsInLevel = 5,
			CoinReward = 400
		},
		new Mission.Rank
		{
			Name = "RANK 9",
			StarsInLevel = 6,
			CoinReward = 400
		},
		new Mission.Rank
		{
			Name = "RANK 10",
			StarsInLevel = 6,
			CoinReward = 600
		},
		new Mission.Rank
		{
			Name = "RANK 11",
			StarsInLevel = 6,
			CoinReward = 600
		},
		new Mission.Rank
		{
			Name = "RANK 12",
			StarsInLevel = 7,
			CoinReward = 600
		},
		new Mission.Rank
		{
			Name = "RANK 13",
			StarsInLevel = 7,
			CoinReward = 600
		},
		new Mission.Rank
		{
			Name = "RANK 14",
			StarsInLevel = 7,
			CoinReward = 600
		},
		new Mission.Rank
		{
			Name = "RANK 15",
			StarsInLevel = 8,
			CoinReward = 800
		},
		new Mission.Rank
		{
			Name = "RANK 16",
			StarsInLevel = 8,
			CoinReward = 800
		},
		new Mission.Rank
		{
			Name = "RANK 17",
			StarsInLevel = 8,
			CoinReward = 800
		},
		new Mission.Rank
		{
			Name = "RANK 18",
			StarsInLevel = 9,
			CoinReward = 800
		},
		new Mission.Rank
		{
			Name = "RANK 19",
			StarsInLevel = 9,
			CoinReward = 800
		},
		new Mission.Rank
		{
			Name = "RANK 20",
			StarsInLevel = 9,
			CoinReward = 1000
		},
		new Mission.Rank
		{
			Name = "RANK 21",
			StarsInLevel = 10,
			CoinReward = 1000
		},
		new Mission.Rank
		{
			Name = "RANK 22",
			StarsInLevel = 10,
			CoinReward = 1000
		},
		new Mission.Rank
		{
			Name = "RANK 23",
			StarsInLevel = 10,
			CoinReward = 1000
		},
		new Mission.Rank
		{
			Name = "RANK 24",
			StarsInLevel = 11,
			CoinReward = 1000
		},
		new Mission.Rank
		{
			Name = "RANK 25",
			StarsInLevel = 11,
			CoinReward = 1200
		},
		new Mission.Rank
		{
			Name = "RANK 26",
			StarsInLevel = 11,
			CoinReward = 1200
		},
		new Mission.Rank
		{
			Name = "RANK 27",
			StarsInLevel = 12,
			CoinReward = 1200
		},
		new Mission.Rank
		{
			Name = "RANK 28",
			StarsInLevel = 12,
			CoinReward = 1200
		},
		new Mission.Rank
		{
			Name = "RANK 29",
			StarsInLevel = 12,
			CoinReward = 1200
		},
		new Mission.Rank
		{
			Name = "RANK 30",
			StarsInLevel = 13,
			CoinReward = 1400
		},
		new Mission.Rank
		{
			Name = "RANK 31",
			StarsInLevel = 13,
			CoinReward = 1400
		},
		new Mission.Rank
		{
			Name = "RANK 32",
			StarsInLevel = 13,
			CoinReward = 1400
		},
		new Mission.Rank
		{
			Name = "RANK 33",
			StarsInLevel = 14,
			CoinReward = 1400
		},
		new Mission.Rank
		{
			Name = "RANK 34",
			StarsInLevel = 14,
			CoinReward = 1400
		},
		new Mission.Rank
		{
			Name = "RANK 35",
			StarsInLevel = 15,
			CoinReward = 1500
		},
		new Mission.Rank
		{
			Name = "RANK 36",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 37",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 38",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 39",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 40",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 41",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 42",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 43",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 44",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 45",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 46",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 47",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 48",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 49",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 50",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 51",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 52",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 53",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 54",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 55",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 56",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 57",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 58",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 59",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 60",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 61",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 62",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 63",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 64",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 65",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 66",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 67",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 68",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 69",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 70",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 71",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 72",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 73",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 74",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 75",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 76",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 77",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 78",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 79",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 80",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 81",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 82",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 83",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 84",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 85",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 86",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 87",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 88",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 89",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 90",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 91",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 92",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 93",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 94",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 95",
			StarsInLevel = 15,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 96",
			StarsInLevel = 20,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 97",
			StarsInLevel = 25,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 98",
			StarsInLevel = 30,
			CoinReward = 1500,
			Reward = Mission.RankRewards.MysteryBox
		},
		new Mission.Rank
		{
			Name = "RANK 99",
			StarsInLevel = 30,
			CoinReward = 9999,
			Reward = Mission.RankRewards.MysteryBox
		}
	};
}
