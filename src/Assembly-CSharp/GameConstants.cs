using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Magic;

/// <summary>
/// Tuning values for the whole game. The const members are copied into every caller when compiled,
/// so a change only takes effect in code rebuilt against it. VersionNumber,
/// CompileForAmazonAppStore and TutorialCells are the only members read at run time.
/// </summary>
public class GameConstants
{
	//Must remain the same as bundle version during store builds
	private const string _BaseVersionNumber = "1.0.0";
	/// <summary>
	/// Gives "1.0.0.amzn" when CompileForAmazonAppStore is set and plain "1.0.0" otherwise. It is
	/// recomputed on each read, but GameData.VersionNumber copies it once when GameData is first
	/// used, so that copy keeps whatever the flag was at that moment.
	/// </summary>
	public static string VersionNumber 
	{
		get
		{
			if (CompileForAmazonAppStore)
			{
				return _BaseVersionNumber + ".amzn";
			}
			else 
			{
				return _BaseVersionNumber;
			}
		}
	}
	
	public const float MountTimeBetweenSpawns = 1.0f;
	public const int MountSpawnChance = 100;
	public const float ManholePopupSpeed = 2.0f;
	
	//Time player has to stop touching screen to be snapped back to original lane (used in pausing/ in menu methods)
	public const float ActionMaxTimeAllowed				= 0.4f;
 
	//Consumable amounts
	public const int GemPack1Amount						= 25;
	public const int GemPack2Amount						= 110;
	public const int GemPack3Amount						= 300;
	public const int GemPack4Amount						= 700;
	public const int CoinPack1Amount					= 7000;
	public const int CoinPack2Amount					= 40000;
	public const int CoinPack3Amount 					= 180000;
	public const int CoinPack4Amount 					= 495000;
	public const int CoinPack5Amount 					= 1100000;
	
	//Base stats
	public const float MinTimeBetweenPowerups 			= 9.0f;
	public const float TimeBetweenHelmets				= 5;
	/// <summary>
	/// Also the starting value of GameData.HelmetTimeRemaining.
	/// </summary>
	public const float HelmetLength						= 30;
	public const float TimeBeforePowerupSpawn			= 25.0f;
	
	public const int PricePerMissionStar				= 2500;
	
	public const string VideoStringRessurection 		= "ressurection";
	public const int CoinsForFriendsRun					= 250;
	
	// Powerup spawn chance
	public const float GlobalPowerupChance				= 15f;
	public const float GlobalPowerupChanceHighSpeed		= 35f;

	// Spawn chance of each type of collectible
	public const float GlobalLetterChance 				= 100f;
	public const float GlobalMysteryBoxChance 			= 40f;

	//Enviroment
	public const float StartPosZ						= -5.8f;
	
	//Glider Info
	public const float MaxGliderTap						= 16.0f;
	public const float MaxGliderLevel					= 1.0f;
	public const float GliderTapDropSpeed				= 0.1f;
	
	//Facebook
	public const string FacebookAppID					= "YOUR_FACEBOOK_APP_ID";
	
	//The height the player's eyes are at when smooth start zooms in
	public const float SMOOTH_START_HEIGHT				= 0.89f;
	
	//Camera
	public const float CameraStartDamping 				= 2.0f;
	public const float CameraEndDamping 				= 5.0f;
    public const float CameraNormalDistance				= 4.0f;
    public const float CameraChaseDistance				= 4.0f;
    public const float CameraDistanceStartDamping		= 100.0f;
    public const float CameraDistanceEndDamping			= 6.0f;
    public const float CameraTargetOffsetForward		= 0.4f;
    public const float CameraTargetOffsetUp				= 1.0f;
    
    public const float Hill_Down_Offset					= -10;
    
    public const float CameraSlideDuck					= -1.0f;
    public const float CameraPipeDuck					= -1.315f;
    public const float CameraBridgeDuck					= -0.8f;
    
    public const float CameraHeightLevelSeperator		= 0.28f;
    public const float CameraHeightLevelUpDamping		= 4.4f;
    public const float CameraSlideDamping				= 5.0f;
    public const float CameraPipeDamping				= 8.0f;
    public const float CameraBridgeDamping				= 3.0f;
    public const float CameraHeightLevelDownDamping		= 2.4f;
    public const float CameraXLevelDamping				= 8.0f;
	
	//Should the character/bike tilt when moving the bike vertically
	public const bool CanStumble						= false;
	public const float STUMBLE_DISTANCE					= 0.2f;	
	
	public const float SprintSpeed						= 4.0f;
	
	//Min speed of the player, default is 0.8f
	public const float MinSpeed							= 0.4f;
    
    //Max speed of the player, default is 3.0f
    public const float MaxSpeed							= 0.8f;
	//Time till the player reaches max speed, default is 150.0f
	public const float TimeTillMaxSpeed					= 120;
	
	//Lowest that the swipe sensitivity can be, default is 0.1f
	public const float SensitivityLowest				= 0.1f;
	
    public const float MinMysteryBoxChance				= 0.0f;
    public const float MaxMysteryBoxChance				= 30.0f;
    public const float TimeTillMaxMysteryBox			= 600;

	//Cell info *****************************************
	public const float CellSpacing							= 39.99f;
	public const float ScenerySpawnRate						= 0.90f;

	public const float TileBaseHeightRuin					= -0.1f;
	public const float TileBaseHeightBridge					= 0.65f;

	//Coin Info *****************************************
	//Height of the arc when going over different blocks
	public const float CoinCurveHeightJump 					= 1.25f;
	public const float CoinCurveLengthJump					= 1f;
	
	public const float CoinCurveHeightRamp					= 1.95f;
	public const float CoinCurveOffsetStartRamp				= .1f;
	public const float CoinCurveOffsetEndRamp				= .1f;
	public const float CoinCurveLengthRamp					= 1.6f;
	
	//coin height offset for on a spring
	public const float CoinCurveHeightSpring 				= 5.3f;	
	public const float CoinCurveOffsetStartSpring			= .2f;
	public const float CoinCurveOffsetEndSpring				= .2f;
	public const float CoinCurveLengthSpring				= 2.5f;
		
	public const float CoinHeight							= .5f;
	public const float CoinLength							= .44f;
	public const float ChavAttackDistance					= .75f;

	//How close to the coin the colider can start colliding with the player
	public const float CoinPickupDistance					= 1.0f;
	public const float PowerupPickupDistance				= 1.0f;
	public const float RingCheckDistance					= 0.45f;
	public const float RingCheckDistanceZ					= 1.8f;
	public const float RingCheckDistanceY					= 0.65f;
	public const float CoinPickupDistanceY					= 1.0f;
	public const float MagnetDistance						= 10.0f;

	public const float CoinWidth							= 0.24f;

	//Player Info *****************************************
	public const float PlayerBaseHeight						= 0f;
	public const float PlayerFlyingHeight					= 0.25f;
	public const float TiltRange							= 1.5f; //Lower number yeilded stiffer tilt
	public const float TiltSpeed							= 6.0f; //The higher the number, the faster it accelerates
	public const float TiltSpeedIncrease					= 0.1f; //How quickly tilt speed increases the longer you are in that state
	public const float TiltLerpSpeed						= 1.5f;
	public const float JumpSpeedMod							= 1.3f; //Lower number yeilds a faster jump
	/// <summary>
	/// Both gravities are negative. The jump value is larger in size than PlayerFallGravity (7.38
	/// against 5.4).
	/// </summary>
	public const float PlayerJumpGravity 					= -7.38f;
	public const float PlayerFallGravity 					= -5.4f;
	public const float PlayerJumpForce						= 3.84f;
	public const float MinCeilingDistance					= 0.01f;
	public const float SlideMultiplier						= 1.63f;

	//Path generation*************************************
	public const int DistancePerTile						= 25;
	public const int DistanceToDisplayCounter				= 250;

	//Max amount cells allowed to be pooled at one time
	public const int MaxCells 								= 6;		
	
	//Parameters controlling how difficult the level cells become
    public const int DistanceUntilSlideCells                = 250;
    /// <summary>
    /// Unlock distances rise in steps of 250. JunctionCells and LeftRightCells share 1000, so both
    /// kinds unlock at the same distance.
    /// </summary>
    public const int DistanceUntilCornerCells               = 500;
    public const int DistanceUntilSlideJumpCells            = 750;
    public const int DistanceUntilJunctionCells             = 1000;
    public const int DistanceUntilLeftRightCells            = 1000;
    public const int DistanceUntilDinosaurCells             = 1250;
	public const int DistanceUntilHardLeftRightCells		= 1500;
	/// <summary>
	/// Written as a 0 to 1 fraction, while the Global*Chance values above are written on a 0 to 100
	/// scale (letters at 100). Keep each value on its own scale when tuning.
	/// </summary>
	public const float ChanceOfHardLeftRightCell			= 0.2f;
	
	//Animation Speeds *****************************************
	public const float AnimationSpeedJump					= 1.0f;
	public const float AnimationSpeedRun					= 3.5f;
	public const float AnimationSpeedSlide					= 0.7f;
	public const float AnimationSpeedAttack					= 1.5f;
	
	//Powerup Info *****************************************
	public const float PowerupMinSpeed						= 0.4f;
	public const float PowerupSpeedAdjustRateSlow			= 0.8f;
	public const float PowerupSpeedAdjustRateFast			= 0.3f;
	public const float PowerupMaxSpeed						= 2.0f;
	public const float PowerupHeight						= 0.3f;

	//Resurrection ******************************************
	public const float ResurrectionTime						= 29.0f;
	/// <summary>
	/// Copied into GameData.ResurrectionCooldownLeft by every GameData.ResetData call, so each run
	/// begins with the full cooldown of 4.
	/// </summary>
	public const float ResurrectionTimeout					= 4.0f;
	
	//Obstacle Look Timers
	public const float ObstacleBrokenTileMinTimer			= 0.425f;
	/// <summary>
	/// This and the Min on the line above bound one range, and the Min must stay at or below the
	/// Max. The broken-tile window spans 0.425 to 0.575 (0.15 wide), while the jump window below
	/// spans only 0.49 to 0.51.
	/// </summary>
	public const float ObstacleBrokenTileMaxTimer			= 0.575f;
	public const float ObstacleJumpMinTimer					= 0.49f;
	public const float ObstacleJumpMaxTimer					= 0.51f;
	
	public const float ObstacleSpawnDistance				= 200;
	
	//Cell removal after drop
	public const float ObstacleRemoveAfterDropDistance		= 60;

	//Main Coin line Constants *****************************************
	//This is the height that a coin will appear randomly floating
	public const float CoinHeightRange						= 0.075f;

	public const float CoinHeightCurve						= 10.0f;
	public const float CoinHeightOffset						= 0.0f;
	public const float CoinHeightMultiplier					= 0.4f;
	public const float CoinSinMultiplier					= 2.53f;

	public const float CoinNumberPerSpawn					= 4;
	public const float CoinSpawnChance						= 0.25f;

	public const int DoubleCoinChance 						= 15;
	public const int TripleCoinChance						= 15;



	//Dual Coin Line constants *****************************************
	public const float CoinDualLaneChance					= 0.35f;
	public const int CoinNumberPerLaneSpawn					= 10;
	public const int CoinsSpawnedUntilDualLanes				= 500;

	//Diagonal line constants *****************************************
	public const float CoinDiagonalChance					= 0.8f;
	public const int CoinNumberPerDiagonalSpawn				= 10;
	public const int CoinsSpawnedUntilDiagonal				= 300;
	
	//chaser constants
	public const int ChaserAmount							= 3;
	public const bool RenderChasers							= false;
	public const float ChaserTime							= 7.5f;
	
	// Particle emitters constsnt
	public const int ParticleSmokeAmount					= 20;
	
	// Chav kid constants
	public const float ChavTileChance						= 0.20f;
	public const int ChavNumTilesToSpawn					= 5;
	
	// Teen boxing constants
	public const float ChavMaxWidth							= 0.27f;
	public const float ChavBashFlightWidth					= 0.5f;	
	
	/// <summary>
	/// A static field rather than a const, so it can be switched at run time. Set it before
	/// GameData is first touched, or GameData.VersionNumber will still hold the string without the
	/// suffix.
	/// </summary>
	public static bool CompileForAmazonAppStore				= false;
	
	/// <summary>
	/// Static and writable, both the array reference and its elements, so any caller can change the
	/// tutorial sequence for the rest of the session. Holds a single Run cell.
	/// </summary>
	public static enCellType[] TutorialCells =
	{
		enCellType.Run
	};
	
	/// <summary>
	/// Always returns true, so callers never take a no-gems branch.
	/// </summary>
	public static bool UsingGems()
	{
		return true;
	}
}
