/*
 * Holds the game's shared mutable state as static fields: run counters, currency, consumable
 * stock, power-up timers and difficulty values that other classes read and write directly.
 * LoadSavedData copies persistent values from PlayerData, and ResetData calls it before zeroing
 * the per-run counters, so a fresh run starts from saved progress. The Add*ToRun methods and the
 * currency and consumable setters also forward every change to Mission or Achievements progress.
 * Because setters react to the difference between old and new values, assigning one of these
 * properties while loading can itself count as spending or using something.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Magic;

public static class GameData
{
	public const int VideoGemReward             = 1;
	public const int VideoCoinReward            = 1000;
	public const int TwitterReward              = 750;
	public const int FacebookReward             = 750;
	public const float CoinSpawnTime            = 0.65f;
	
	public static GameState GameState;
	public static Vector3 PlayerPosition;
	public static stCell PlayerCurrentCell;
	
	public static System.Collections.Generic.List<enCellType> TileForceSpawnList = new System.Collections.Generic.List<enCellType>();
	
	public static System.Collections.Generic.List<AVTile> TileSpawnList = new System.Collections.Generic.List<AVTile>();
    
	public static bool JustRun                  = false;
	
	public static bool UsingDistanceCulling     = true; 
	public static bool CanUseHelmet             = true;
	public static bool CanUpdateGlider          = true;
	public static float BaseGlider              = 5;

	/// <summary>
	/// Copied once when the class is first initialized, so changing
	/// GameConstants.CompileForAmazonAppStore afterwards does not change this field.
	/// </summary>
	public static string VersionNumber          = GameConstants.VersionNumber;
	
	public static int ChavTilesRemaining        = 0;
	public static float ChavTimeUntilAvailable  = 10;
	public static int ChavsHit                  = 1;
	public static int ChavsSpawned              = 0;
	public static int ChavsBashedOnRun          = 0;
	public static int ChavsAboutToSpawn         = 0;

	public static enCellTheme CurrentTheme      = enCellTheme.NewYork;
	public static enCellSubTheme CurrentSubTheme = enCellSubTheme.City;
	public static float ThemeChangeTimer        = 30;
	
	public static bool WatchingVid              = false;
	public static bool JustShownAd              = false;
	public static int NumberOfRuns              = 0;
	public static int SavedNumberOfRuns         = 0;
	public static float TutorialSpeed 			= 1.0f;
	
	public static int PowerupsCollected         = 0;
    public static bool NotificationsEnabled		= false;
    
    
    public static bool InCutscene               = false;
	public static int CurrentBikeCostume		= 0;
    public static int CurrentGliderCostume		= 0;
	public static float CameraZRotation			= 0.0f;

	public static int CharacterUsedOnRun        = 3; // Default and fall back value are both the giant
	public static int BikeUsedOnRun             = 0;
	public static int GliderUsedOnRun           = 0;
    public static int CharacterCostumeUsedOnRun = 0;
    public static int BikeCostumeUsedOnRun      = 0;
    
    public static float GliderPower             = 0;
    
    public static bool ShouldDeathRocket        = false;
    public static bool SpawnFlightTiles         = false;
    public static bool SpawnFlightTiles2        = false;
    public static bool SpawnBoostTiles          = false;
    
	public static int CoinsToSpend
	{
		get
		{
			return localCoinsToSpend;
		}
		
		// Compares the new value to the old one before storing it. Going from 8000 to 9500 reports
		// HaveCoins with 9500, going from 9500 to 9000 reports 500 spent, and assigning the same
		// value reports nothing.
		set
		{
			if(localCoinsToSpend > value)
			{
				// This means we are buying something, so we should tell the achievements we've taken coins away
				// So if we have 400 and then have 360, we've spent 40 coins.
				Achievements.AddProgressToAchievements(AchievementType.SpendCoins, localCoinsToSpend - value);
			}
			else if(value > localCoinsToSpend && value > 9000)
			{
                // Reports the whole new balance, not the amount gained, and only when coins rise
                // to more than 9000.
                Achievements.AddProgressToAchievements(AchievementType.HaveCoins, value);
			}
			
			// Stored only after the comparisons above, which must read the previous balance.
			localCoinsToSpend = value;
		}
	}
    
    /// <summary>
    /// Starts at 0, so the first load of a saved balance above 9000 counts as a HaveCoins event and
    /// never as spending.
    /// </summary>
    static int localCoinsToSpend                = 0;
    public static int GemsToSpend               = 0;
	public static int CoinsCollectedOnRun       = 0;
	public static bool HasDoubleCoinsUpgrade    = false;
	public static float tileOffsetY             = 0;
	public static int CoinsMostCollectedOnRun   = 0;
	public static string CoinHUDString          = string.Empty;
	public static int CoinsSpawned              = 0;
	public static int CoinsMissed               = 0;
	
	/// <summary>
	/// Doubles the coins if the upgrade is owned, then scales by CoinMultiplier, and every mission
	/// gets the scaled amount. For example, 3 coins with the doubler and a multiplier of 2 add 12
	/// to CoinsCollectedOnRun and 12 to each mission that applies.
	/// </summary>
	public static void AddCoinsToRun(int coins)
	{		
		if (HasDoubleCoinsUpgrade)
		    coins = coins * 2;
		    
		coins *= CoinMultiplier;
		
		CoinsCollectedOnRun          += coins;

		Mission.AddProgressToMissions(MissionType.CollectCoins, coins);
		
		// A timer counts as active only while it is above zero, so the large negative start values
		// keep these missions idle until a power-up sets a positive time.
		if(MagnetTimeRemaining > 0)
		{
			Mission.AddProgressToMissions(MissionType.PickupWithMagnet, coins);
		}
		
		if(CoinMultiplierTimeRemaining > 0)
		{
			 Mission.AddProgressToMissions(MissionType.PickupWithCoinMultiplier, coins);
		}
		
		// Glider pickups are decided by the player's state at the moment of collection, not by
		// GliderPower or the glider timers.
		if(GamePlayer.GamePlayerPlayerState == PlayerState.Flying)
		{
			Mission.AddProgressToMissions(MissionType.PickupWithGlider, coins);
		}
	}
	
	
	
	public static int DistanceThisRun  = 0;
	public static int DistanceMostRun  = 0;
	public static int DistanceTotalRun = 0;

	/// <summary>
	/// Every call adds to RunDistance, while the conditional missions count only while the run is
	/// still without power-ups or coins, which ResetData sets back to zero.
	/// </summary>
	public static void AddDistanceToRun(int dist)
	{
		DistanceThisRun += dist;
		Mission.AddProgressToMissions(MissionType.RunDistance, dist);
		
		if (PowerupsCollected <= 0)
		{
			Mission.AddProgressToMissions(MissionType.DistanceWithoutPowerup, dist);
		}
		
		if (CoinsCollectedOnRun <= 0)
		{
			Mission.AddProgressToMissions(MissionType.DistanceWithoutCoins, dist);
		}
		
		// Bike indices other than 0 and 1 add to no bike-specific mission.
		if (PlayerData.BikeSelected == 0 ) // BMX
		{
			Mission.AddProgressToMissions(MissionType.DistanceWithBMX, dist);
		}
		else if (PlayerData.BikeSelected == 1 ) // chopper
		{
			Mission.AddProgressToMissions(MissionType.DistanceWithChopper, dist);
		}
	}
	
	
	
	public static float ScoreThisRun            = 0;
	public static bool ScoreChanged             = false;
		
	public static bool HitHighscore             = false;
	public static int BestScore                 = 0;
	public static int BestScoreWeekly           = 0;
	
	//Score modifiers
	public static int ScoreMultiplier           { get { return (InnerScoreMultiplier + Mission.CurrentMultiplier) * PickupMultipier; } set { InnerScoreMultiplier = value; } }
	/// <summary>
	/// The same sum without PickupMultipier; its setter also writes only the inner value.
	/// </summary>
	public static int ScoreMultipluerNoDouble   { get { return InnerScoreMultiplier + Mission.CurrentMultiplier; } set { InnerScoreMultiplier = value; } }
	/// <summary>
	/// Shared base of both multiplier properties. Their setters write only here, so with this at 1,
	/// Mission.CurrentMultiplier at 4 and PickupMultipier at 2, ScoreMultiplier reads 10 and
	/// ScoreMultipluerNoDouble reads 5.
	/// </summary>
	static int InnerScoreMultiplier             = 1;
	public static int PickupMultipier           = 1;
	public static int CoinMultiplier            = 1;
	public static int ScoreCoinMultiplier       = 0;
	public static bool GotMysteryBoxThisRun     = false;

	//ADD SCORE
	public static void AddScoreToRun(float score)
	{
	    // Raised on every call, even for a score of zero. It is never cleared here, so whatever
	    // reads it must reset it.
	    ScoreChanged = true;
		ScoreThisRun += score;
		
		Mission.AddProgressToMissions(MissionType.GainPoints, score);
		
		if(ScoreMultiplierTimeRemaining > 0)
		{
			Mission.AddProgressToMissions(MissionType.GainPointsWithMultiplier, score);
		}
	}
	
	#region CHRISTMAS_ONLY
		
	static System.DateTime startdate = new System.DateTime( 2016, 11, 1 );
	static System.DateTime enddate = new System.DateTime( 2017, 1, 5 );
		
	static System.DateTime checkdate = System.DateTime.Now;
	/// <summary>
	/// Compares the time captured when the class was first initialized, not the current time, and
	/// both ends of the window count as inside it.
	/// </summary>
	public static bool ChristmasTime {	get	{ return (checkdate >= startdate && checkdate <= enddate); } }
	
	/// <summary>
	/// Counts whole days, since TimeSpan.Days truncates, so on the final day of the window it
	/// returns 0, the same as outside the window.
	/// </summary>
	public static int DaysRemainOfChristmas
	{
	    get
	    {
	        if(ChristmasTime)
	        {
	            return (enddate - checkdate).Days;
	        }
	        
	        return 0;    
	    }
	}
	#endregion


	public static int GliderLevel               = 0;
	public static int MagnetLevel               = 0;
	public static int DoubleJumpLevel           = 0;
	public static int ScoreDoublerLevel         = 0;
	
	//Resurrection
	public static bool CanUseResurrection       = true;

	//Power up info
	public static bool IsSuperBoosting          = false;
	public static bool IsInvincible             = false;
	/// <summary>
	/// Any decrease counts as a use: it logs an analytics event and marks the helmet as used. When
	/// LocalNumDiffConsumablesUsed is exactly 3, it also awards UseAllConsumables and sets the
	/// count to 4.
	/// </summary>
	public static int HelmetQuantity
	{
		get {return m_HelmetQuantity; } 
		set 
		{
			if (value < m_HelmetQuantity)
			{
				GoogleAnalytics.Instance.LogEvent( "Boost", "Used", "Helmet", 1 );
	            PlayerData.HelmetUsed = true;
	            
				if (PlayerData.LocalNumDiffConsumablesUsed == 3)
				{
					Debug.Log("FEED");
					Achievements.AddProgressToAchievements(AchievementType.UseAllConsumables, 1);
					PlayerData.NumDiffConsumablesUsed = 4;
				}
			}
			m_HelmetQuantity = value; 
		}
	} 
	private static int m_HelmetQuantity = 0;

	public static bool IsSprinting              = false;
	public static float HelmetTimeRemaining     = GameConstants.HelmetLength;

	public static float MagnetTimeRemaining     = -10000;
	public static float CoinMultiplierTimeRemaining = -10000;
	public static float ScoreMultiplierTimeRemaining = -10000;
	public static float DoubleJumpTimeRemaining = -1000;
	public static float ResurrectionTime        = 0;
	public static int ResurrectionsThisRun      = 0;
	public static bool IsResurrectionActive     = false;
	public static bool IsSuperResurrectionActive = false;
	public static float ResurrectionTimeLeft    = 0;
	public static float ResurrectionCooldownLeft = 0;
	
	public static int BoughtResurrectionsThisRun= 0;
	
	/// <summary>
	/// Follows the same rule as HelmetQuantity, but logs the Helicopter event and sets the
	/// super-boost flag.
	/// </summary>
	public static int SuperBoostQuantity
	{
		get {return m_SuperBoostQuantity; } 
		set 
		{ 
			if (value < m_SuperBoostQuantity)
			{
				GoogleAnalytics.Instance.LogEvent( "Boost", "Used", "Helicopter", 1 );
	            PlayerData.SuperBoostUsed = true;
	            
				if (PlayerData.LocalNumDiffConsumablesUsed == 3)
				{
					Debug.Log("FEED");
					Achievements.AddProgressToAchievements(AchievementType.UseAllConsumables, 1);
					PlayerData.NumDiffConsumablesUsed = 4;
				}
			}
			m_SuperBoostQuantity = value; 
		}
	} 
	private static int m_SuperBoostQuantity = 0;

	/// <summary>
	/// Follows the same decrease rule as the other consumables, setting the flag before logging and
	/// writing no debug line.
	/// </summary>
	public static int DeathRocketQuantity
	{
		get {return m_DeathRocketQuantity; } 
		set 
		{ 
			if (value < m_DeathRocketQuantity)
			{
				PlayerData.DeathRocketUsed = true;
				GoogleAnalytics.Instance.LogEvent( "Boost", "Used", "Death Rocket", 1 );
				
				if (PlayerData.LocalNumDiffConsumablesUsed == 3)
				{
                    Achievements.AddProgressToAchievements(AchievementType.UseAllConsumables, 1);
                    PlayerData.NumDiffConsumablesUsed = 4;
				}
			}
			
			m_DeathRocketQuantity = value; 
		}
	} 
	private static int m_DeathRocketQuantity = 0;
	
	/// <summary>
	/// Routes the coins and consumables through their property setters, so loading saved values
	/// below the current ones counts as spending or using them. Values above 9000 can also report
	/// HaveCoins.
	/// </summary>
	public static void LoadSavedData()
	{
		SavedNumberOfRuns	= PlayerData.SavedNumberOfRuns;
		
		MagnetLevel			= PlayerData.Magnet;
		DoubleJumpLevel		= PlayerData.DoubleJump;
		ScoreDoublerLevel	= PlayerData.ScoreDoubler;
		GliderLevel			= PlayerData.Glider;
		
		HelmetQuantity		= PlayerData.Helmet;
		SuperBoostQuantity	= PlayerData.SuperBoost;
		DeathRocketQuantity = PlayerData.DeathRocket;

		CoinsToSpend        = PlayerData.Coins;
		
		BestScore 			= (int)PlayerData.BestScore;
	}
	
	/// <summary>
	/// LoadSavedData runs first, so the saved currency, consumable stock and upgrade levels are in
	/// place before the run counters below are cleared.
	/// </summary>
	public static void ResetData()
	{
		InCutscene                  = false;
		LoadSavedData();
		
		HitHighscore                = false;
		ScoreThisRun                = 0;
		ScoreCoinMultiplier         = 0;
		ChavsHit                    = 1;
		CoinsCollectedOnRun         = 0;
		CoinHUDString               = "0";
		ChavsSpawned                = 0;
		ChavsAboutToSpawn           = 0;
		ChavsBashedOnRun            = 0;
		CoinsSpawned                = 0;
		CoinsMissed                 = 0;
		ResurrectionsThisRun        = 0;
		PowerupsCollected           = 0;
		HasPostedToFacebook         = false;
		HasPostedToTwitter          = false;
		HasSeenDeathScreenThisRun   = false;
		HasDoubleCoinsUpgrade       = PlayerData.CoinDoubler == 1;
		// Both run speed and spawn speed restart at GameConstants.MinSpeed, which is 0.4.
		PlayerRunSpeed              = GameConstants.MinSpeed;
		PlayerSpawnSpeed            = GameConstants.MinSpeed;
		MysteryBoxChance            = 0;
		DistanceThisRun             = 0;
		// The resurrection cooldown restarts at GameConstants.ResurrectionTimeout, which is 4,
		// rather than at zero.
		ResurrectionCooldownLeft    = GameConstants.ResurrectionTimeout;
		tileOffsetY                 = 0;
		SpawnFlightTiles            = false;
		SpawnFlightTiles2           = false;
		SpawnBoostTiles             = false;
		UnlockedSanta               = false;
	}
	
	public static float OptionSensitivity = 0;
	public static float OptionMusicVolume = 0;
	public static float OptionSoundVolume = 0;
	
	public static bool MovingBackBarDown = false;

	public static string DeathReason = string.Empty;
	
	//GENERAL GAME STATE STATS	
	public static float PlayerTimer             = 0;
	public static float PlayerRunSpeed          = GameConstants.MinSpeed;
	public static float MysteryBoxChance        = 0; 
	public static float PlayerSpawnSpeed        = GameConstants.MinSpeed;
	public static float HelicopterMod           = 1;
	public static float UpdateTimeMultiplier    = 1; // Hacky way of slowing stuff down
	
	public static bool IsPaused					= false;
	
	//Should we display the reason for the death
	public static bool HasSeenDeathScreenThisRun = false;
	
	// Indicate if we've sent stuff to FB/Twttier already.
	public static bool HasPostedToFacebook		= false;
	public static bool HasPostedToTwitter		= false;
	
	//DEBUG STUFF
	public static bool DebuggingCamera          = false;

	public static bool UnlockedSanta            = false;
}
