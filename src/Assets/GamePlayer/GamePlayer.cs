/*
 * Runs the player in an endless runner: it builds the character, board, glider and death-rocket
 * objects, turns swipes and taps into lane changes, slides, jumps and helmets, and walks the
 * player from cell to cell through the shared GameData and PlayerData state. CreatePlayer must run
 * before an outside caller drives OnUpdate each frame. UpdatePlayer then splits the frame into
 * fixed steps for speed and position and sweeps the path for coins and obstacles, and CheckState
 * re-derives the movement state from the current cell. Gliding, springs, death, the death rocket
 * and resurrection run as coroutines whose clocks stop while paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake stores the instance in the static m_GamePlayer, so the static state getter and the
/// dead-state branch of UpdatePlayer reach the most recently awakened player.
/// </summary>
public class GamePlayer : MonoBehaviour
{
    #region Layers
    /// <summary>
    /// Unity layer indices, used only to build the bit masks below; each layer contributes the bit
    /// 1 &lt;&lt; layer.
    /// </summary>
    private const int BREAKABLE_LAYER = 13;
    private const int WALKABLE_LAYER = 14;
    private const int RAMP_LAYER = 17;
    private const int SLIDABLE_LAYER = 15;
    private const int SPRING_LAYER = 16;
    private const int GRIND_SIDE_LAYER = 18;
    private const int GRIND_LAYER = 19;
    private const int UI_LAYER = 9;

    public const float RAY_HEIGHT = 0.55f;
    private const float INSTA_DROP_HEIGHT = 1f;

    /// <summary>
    /// Each mask inverts a set of layer bits, so a ray hits every layer except those listed. The
    /// summed layers are all distinct, so + gives the same bits as |. The sliding mask also leaves
    /// out the spring and slidable layers, so forward checks made while sliding pass through those
    /// as well.
    /// </summary>
    public const int
        m_BreakableLayerMask = ~(1 << BREAKABLE_LAYER),
        m_ForwardCollisionMask = ~((1 << UI_LAYER) + (1 << GRIND_SIDE_LAYER) + (1 << RAMP_LAYER) + (1 << WALKABLE_LAYER) + (1 << BREAKABLE_LAYER)),
        m_SlidingCollisionMask = ~((1 << UI_LAYER) + (1 << GRIND_SIDE_LAYER) + (1 << RAMP_LAYER) + (1 << SPRING_LAYER) + (1 << SLIDABLE_LAYER) + (1 << WALKABLE_LAYER) + (1 << BREAKABLE_LAYER)),
        m_SlidingGroundCollisionMask = ~((1 << SLIDABLE_LAYER) + (1 << BREAKABLE_LAYER));

    /// <summary>
    /// The background and grind-curve masks select a single layer each: layer 14 and the grind
    /// layer. The side and shadow masks hit everything except grind sides.
    /// </summary>
    private const int
        m_BackgroundCollisionMask = (1 << 14),
        m_SideCheckCollisionMask = ~(1 << GRIND_SIDE_LAYER),
        m_ShadowCollisionMask = ~(1 << GRIND_SIDE_LAYER),
        m_GrindCurveCheckCollisionMask = (1 << GRIND_LAYER);

    #endregion
    /// <summary>
    /// Offsets are added in world space to the player position before obstacle, side and grind rays
    /// are cast, and they are not rotated with the player's direction. LEFT and RIGHT sit 0.25 to
    /// each side for lane-change checks. SIDE and SIDE2 sit ahead and behind for side walls. The
    /// GRIND pair start below and to the left, so a ray cast right can find the rail.
    /// </summary>
    private static readonly Vector3
        PLAYER_RAY_OFFSET = new Vector3(0, 0.1f, 0.05f),
        PLAYER_RAY_OFFSET_RIGHT = new Vector3(0.25f, 0.1f, 0.05f),
        PLAYER_RAY_OFFSET_LEFT = new Vector3(-0.25f, 0.1f, 0.05f),
        PLAYER_RAY_OFFSET_SIDE = new Vector3(0, 0.1f, 0.85f),
        PLAYER_RAY_OFFSET_SIDE2 = new Vector3(0, 0.1f, -0.1f),
        PLAYER_RAY_OFFSET_GRIND = new Vector3(-0.3f, -0.2f, 0f),
        PLAYER_RAY_OFFSET_GRIND2 = new Vector3(-0.6f, -0.2f, 0f);

    #region Variables
    /// <summary>
    /// Seconds of gliding left. OpenGlider sets it, StopFlying counts it down, and OnUpdate hands
    /// it to the glider display.
    /// </summary>
    private float gliderTimeRemaining = 0f;
    private GameObject m_PlayerObject;
    private GameObject m_PlayerHoverBoard;
    private GameObject m_PlayerGliderObject;
    private GameObject m_PlayerDeathRocket;
    private AudioSource m_PlayerDeathRocketAudio;
    private GameObject m_PlayerShadow;
    private Transform m_CoinParticlesTransform;
    /// <summary>
    /// Elapsed time in the current death-rocket phase. EndRocket resets it at the start of each
    /// phase, and CheckState reads it to start coin rings after 2 seconds.
    /// </summary>
    private float timeInDeathRocket = 0f;

    // Caches component
    private PlayerAnimation playerAnim;
    private InputManager m_InputManager;
    private csSmoothFollow m_CameraSmoothFollow;
    [HideInInspector]
    public Transform PlayerTransform;
    private Transform PlayerLeanRotationTransform, PlayerShadowTransform;
    private csGranRun granRunClass;
    private GameCoinManager CoinManager;

    private float JumpStartTime = 0.0f;
    /// <summary>
    /// Seconds since leaving the ground. UpdatePlayer adds to it while airborne, and OnJumpLanded
    /// passes it to the landing sound before clearing it.
    /// </summary>
    private float timeInAir = 0.0f;
    /// <summary>
    /// Set outside this file. When true, the next ordinary landing plays a sound, and CheckAudio
    /// passes its inverse to the riding sound. OnJumpLanded clears it.
    /// </summary>
    public bool canJumpLand = false;

    /// <summary>
    /// True after a menu-only build. It lets CreateCharacterModel skip rebuilding when the menu
    /// asks again with unchanged selections.
    /// </summary>
    private bool createdMenuPlayer = false;
    /// <summary>
    /// The shadow prefab's scale, captured once so UpdateLeanCamera scales from it each step
    /// instead of compounding.
    /// </summary>
    private Vector3 shadowScale;

    #region Character/Bike
    public GameObject[] PlayerGliderPrefabs;
    public GameObject[] PlayerHelmetPrefabs;
    public GameObject PlayerJetpackPrefab;
    public GameObject MagnetHelmetPrefab;
    public GameObject PlayerDeathRocketPrefab;
    public GameObject ShadowPrefab;
    public BMXCharaceBikeManager CharacterBikeManager;
    #endregion

    #region Particles
    public ParticleSystem MultiplierParticles, SmokeParticles, CoinParticles, GrindSparkParticles;
    public ParticleSystem[] SplashParticles, SwimParticles;
    public GameObject HillSpeedParticlesObject;
    private GameObject m_HillSpeedParticlesObject;
    #endregion

    #region Materials
    public Material GranPoweredMaterial;
    public Material RezMaterial;
    public Material BoostMaterial;
    public Material SuperBoostMaterial;
    #endregion

    public BoostHelicopter boostHelicopter;
    /// <summary>
    /// The player position for the current step. UpdatePosition rebuilds it from the cell on every
    /// step and, after writing the transform, keeps only y and z, so x is 0 when that method
    /// returns.
    /// </summary>
    public Vector3 Position;

    public Transform backPlane;
    [HideInInspector]
    public bool inPipe = false;
    private BoxCollider pipeCollider;

    [HideInInspector]
    public bool moveRocket;
    private GameObject boardHolder;

    private bool DebuggingCamera = false;
    private int m_CoinCount = 0;
    private float timeSinceSwipe;

    #region Powerups
    private bool canDoubleTap = true;
    /// <summary>
    /// Used up by the air jump and restored by OnJumpLanded, so only one double jump is allowed per
    /// airtime.
    /// </summary>
    private bool canDoubleJump = true;
    private bool firstRun = true;
    /// <summary>
    /// Cleared after a spring bounce and restored by ResetSpring 0.5 seconds later, so one spring
    /// cannot fire on several consecutive samples. ResetGameValues also restores it for a new run.
    /// </summary>
    private bool canSpring = true;
    /// <summary>
    /// The target that boostMult eases toward during the death rocket. StartRocketUp sets 4, and
    /// EndRocket drops it to 0.1 before the fall.
    /// </summary>
    private float rocketSpeed = 10f;
    private float helicopterSpeed = 8f;
    private float hillMult = 1.0f;
    [HideInInspector]
    public float boostMult = 1.0f;
    /// <summary>
    /// Run time that drives speed and the mystery box chance. It only grows once the tutorial is
    /// complete, and ResetPlayerData zeroes it.
    /// </summary>
    public float timeRunning;
    #endregion

    #region Death
    private AGObstacleDefinition.AnimationType deathAnim = AGObstacleDefinition.AnimationType.DEFAULT;
    private AGObstacleDefinition.HitSound obsHitSound = AGObstacleDefinition.HitSound.DEFAULT;
    #endregion Death
    #region Camera
    float lerpCameraX = 0f;
    GameCamera gameCamera;
    #endregion

    public PlayerState currentPlayerState;
    /// <summary>
    /// Gives static access to the live player's state. It returns Running when no player has
    /// awoken, so callers need no null check.
    /// </summary>
    public static PlayerState GamePlayerPlayerState
    {
        get
        {
            if (m_GamePlayer != null)
                return m_GamePlayer.currentPlayerState;
            else
                return PlayerState.Running;
        }
    }

    private RaycastHit m_CeilingRayCast;
    private RaycastHit m_FrontRayCast;
    private RaycastHit m_BackgroundRayCast;
    /// <summary>
    /// The previous collision sample. The forward raycast starts here, so the sweep covers the
    /// ground covered since then. Vector3.zero marks it as unset.
    /// </summary>
    private Vector3 previousPlayerPos = Vector3.zero;
    /// <summary>
    /// The direction used by the Vec3 helpers and UpdatePosition. Within this class it is set only
    /// in CreatePlayer, ActivatePaidResurrection and the fallback in UpdateDistance.
    /// </summary>
    private enCellDir m_PlayerDirection;
    /// <summary>
    /// The direction of the latest lane change. It chooses which side the side checks probe and
    /// which lead point the forward check tests.
    /// </summary>
    private bool m_MovingLeft = false;
    [HideInInspector]
    public bool checkSides = false;

    /// <summary>
    /// Stumble strength, from 1 down to 0. Stumble sets it to 1 and UpdateStumble decays it. While
    /// it is above 0, the cell timer advances at 1/1.3 of the run speed.
    /// </summary>
    private float m_Stumble = 0f;

    [HideInInspector]
    public float PlayerUpdateTimeMultiplier = 1f;

    /// <summary>
    /// Reset to false each time a cell is finished. Lane swipes need it to be false.
    /// </summary>
    private bool m_HasTurned;
    /// <summary>
    /// Held at 0 before distance 25, then raised by SmoothTiltingStart up to
    /// GameConstants.TiltSpeed.
    /// </summary>
    private float TiltSpeed;

    private static GamePlayer m_GamePlayer;

    PlayerMovement playerMovement;
    PlayerPowerups playerPowerups;

    HelmetController helmetController;
    JetpackController jetpackController;

    /// <summary>
    /// Jumps requested while falling. OnJumpLanded replays one, and UpdateRunSpeed drops any that
    /// are older than 0.4 seconds.
    /// </summary>
    private List<QueueableAction> m_ActionQueue = new List<QueueableAction>();

    /// <summary>
    /// While true, UpdatePlayer stops after the air-time bookkeeping, which freezes the player
    /// behind the resurrection menu.
    /// </summary>
    private bool m_IsInResurrectionMenu = false;

    #endregion

    #region Setup

    /// <summary>
    /// Finds the scene services by type and registers this instance as the static player. Start and
    /// CreatePlayer rely on these references.
    /// </summary>
    void Awake()
    {
        granRunClass = FindObjectOfType(typeof(csGranRun)) as csGranRun;
        CoinManager = FindObjectOfType(typeof(GameCoinManager)) as GameCoinManager;
        m_InputManager = FindObjectOfType(typeof(InputManager)) as InputManager;
        m_GamePlayer = this;
    }

    /// <summary>
    /// Subscribes to the input events. The main camera must carry csSmoothFollow and CoinParticles
    /// must be assigned, since both are used without checks.
    /// </summary>
    void Start()
    {
        m_CameraSmoothFollow = Camera.main.GetComponent<csSmoothFollow>();
        m_CoinParticlesTransform = CoinParticles.transform;
        m_InputManager.TouchSwipe += OnSwipeReceived;
        m_InputManager.TouchTap += OnTapReceived;
        m_InputManager.TouchDoubleTap += OnDoubleTap;

        // Starts the camera lean from the current x, so the first UpdateLeanCamera does not swing.
        lerpCameraX = Position.x;
    }

    /// <summary>
    /// Per-frame entry point. It is not a Unity message, so it runs only when another component
    /// calls it, and only after CreatePlayer has built the objects it touches.
    /// </summary>
    public void OnUpdate()
    {
        //If we are paused and touch stuff then clear the buffer so when unpaused it doesn't rush through lol
        if (GameData.GameState != GameState.Playing)
        {
            // The count is read once, so each buffered swipe is fetched and discarded exactly once
            // while the game is not in Playing.
            for (int i = m_InputManager.SwipeDataAvailable(); i > 0; i--)
            {
                m_InputManager.GetSwipeData();
            }
        }
        // From distance 30 the starting consumables are hidden and the camera uses its end damping
        // for both rotation and distance. Before that, only the distance damping is set.
        if (GameData.DistanceThisRun >= 30)
        {
            NMenuManager.Manager.OnHideStartingConsumables();
            m_CameraSmoothFollow.rotationDamping = GameConstants.CameraEndDamping;
            m_CameraSmoothFollow.distanceDamping = GameConstants.CameraDistanceEndDamping;
        }
        else
            m_CameraSmoothFollow.distanceDamping = GameConstants.CameraDistanceEndDamping;

        SmoothTiltingStart();

        UpdatePlayer();

        GameData.PlayerPosition = m_PlayerObject.transform.position;

        // Keeps the coin burst at a fixed angle to the player by adding a constant Euler offset to
        // the player's own rotation.
        m_CoinParticlesTransform.rotation = Quaternion.Euler(m_PlayerObject.transform.rotation.eulerAngles + new Vector3(320f, 290f, 180f));

        // The target distance is reset on every frame and then pulled in to 4 while dead, so it
        // returns to normal as soon as the state changes.
        m_CameraSmoothFollow.TargetDistance = GameConstants.CameraNormalDistance;

        if (currentPlayerState == PlayerState.Dead)
        {
            m_CameraSmoothFollow.TargetDistance = 4f;
        }

        // The animation and state checks run after UpdatePlayer, so they see this frame's ground
        // contact and position.
        playerAnim.CheckRightAnimationPlaying(IsOnGround(), currentPlayerState);
        CheckState();

        UpdateBackPlanePosition();

        if (GameData.GameState == GameState.Playing)
        {
            NMenuManager.Manager.UpdateGliderDisplay(currentPlayerState, gliderTimeRemaining);
        }
    }

    /// <summary>
    /// Keeps the background plane 130 units ahead of the camera along world z, whatever the
    /// player's direction.
    /// </summary>
    void UpdateBackPlanePosition()
    {
        backPlane.position = gameCamera.cameraTran.position + (Vector3.forward * 130f);
    }

    /// <summary>
    /// Once distance reaches 25, raises TiltSpeed by TiltSpeedIncrease per second (scaled by
    /// PlayerUpdateTimeMultiplier) and caps it at TiltSpeed. Below 25 it is held at 0.
    /// </summary>
    void SmoothTiltingStart()
    {
        if (GameData.DistanceThisRun >= 25)
        {
            if (TiltSpeed < GameConstants.TiltSpeed)
            {
                TiltSpeed += GameConstants.TiltSpeedIncrease * Time.deltaTime * PlayerUpdateTimeMultiplier;
                if (TiltSpeed > GameConstants.TiltSpeed)
                    TiltSpeed = GameConstants.TiltSpeed;
            }
        }
        else
        {
            TiltSpeed = 0f;
        }
    }

    /// <summary>
    /// Builds the character and board, and for a run also the glider. A run call (fromMenu false)
    /// always rebuilds. A menu call rebuilds on the first menu call after a run build, or when any
    /// selection differs from those recorded in GameData for the last run. Repeated menu calls with
    /// unchanged selections keep the existing model. The footballer item hiding and menu rotation
    /// below run in every case.
    /// </summary>
    public void CreateCharacterModel(bool fromMenu)
    {
        #region CharacterModel

        if (m_PlayerObject == null || !fromMenu || (fromMenu && !createdMenuPlayer) || fromMenu && PlayerData.CharacterSelected != GameData.CharacterUsedOnRun
            || fromMenu && PlayerData.CharacterCostumeSelected != GameData.CharacterCostumeUsedOnRun
            || fromMenu && PlayerData.BikeSelected != GameData.BikeUsedOnRun
            || fromMenu && GameData.CurrentBikeCostume != GameData.BikeCostumeUsedOnRun)
        {
            // Unity destroys children with their parent, so the board parented below goes with the
            // old model.
            if (m_PlayerObject != null)
            {
                Destroy(m_PlayerObject);
                m_PlayerObject = null;
            }
            if (!fromMenu)
                createdMenuPlayer = false;
            else
                createdMenuPlayer = true;
            // If the asset is not loaded, the cached characters are cleared and the selected one
            // is loaded first; both paths then instantiate the same ObjectData.
            if (CharacterBikeManager.GetCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected).IsLoaded())
            {
                m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected).ObjectData);
            }
            else
            {
                //Sorry guys we need to clear out all the old stuff!
                CharacterBikeManager.ClearCharacters();
                CharacterBikeManager.GetCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected).Load();
                m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected).ObjectData);
            }
            // Places the model at the run start, lifted 0.02 above the floor.
            m_PlayerObject.transform.position = new Vector3(0f, 0.02f, GameConstants.StartPosZ);

            // The bike follows the same load-or-clear pattern as the character and starts hidden.
            if (CharacterBikeManager.GetBike(PlayerData.BikeSelected, GameData.CurrentBikeCostume).IsLoaded())
            {
                m_PlayerHoverBoard = (GameObject)Instantiate(CharacterBikeManager.GetBike(PlayerData.BikeSelected, GameData.CurrentBikeCostume).ObjectData);
            }
            else
            {
                //Sorry guys we need to clear out all the old stuff!
                CharacterBikeManager.ClearBikes();
                CharacterBikeManager.GetBike(PlayerData.BikeSelected, GameData.CurrentBikeCostume).Load();
                m_PlayerHoverBoard = (GameObject)Instantiate(CharacterBikeManager.GetBike(PlayerData.BikeSelected, GameData.CurrentBikeCostume).ObjectData);
            }
            m_PlayerHoverBoard.SetActive(false);

            // Only a run build creates a glider. A menu build leaves m_PlayerGliderObject as it
            // was.
            if (!fromMenu)
            {
                if (CharacterBikeManager.GetGlider(PlayerData.GliderSelected, GameData.CurrentGliderCostume).IsLoaded())
                {
                    m_PlayerGliderObject = (GameObject)Instantiate(CharacterBikeManager.GetGlider(PlayerData.GliderSelected, GameData.CurrentGliderCostume).ObjectData);
                }
                else
                {
                    //Sorry guys we need to clear out all the old stuff!
                    CharacterBikeManager.ClearGliders();
                    CharacterBikeManager.GetGlider(PlayerData.GliderSelected, GameData.CurrentGliderCostume).Load();
                    m_PlayerGliderObject = (GameObject)Instantiate(CharacterBikeManager.GetGlider(PlayerData.GliderSelected, GameData.CurrentGliderCostume).ObjectData);
                }

            }
            //And we set the Player Transform
            PlayerTransform = m_PlayerObject.transform;

            // The board follows the model because it is parented at the model's origin.
            m_PlayerHoverBoard.transform.parent = PlayerTransform;
            m_PlayerHoverBoard.transform.localPosition = Vector3.zero;
        }
        else
        {
            if (!fromMenu)
                createdMenuPlayer = false;
        }

        // Hide optional item for Footballer character
        HelmetControllerFootballer fbHelmet = (HelmetControllerFootballer)m_PlayerObject.GetComponent("HelmetControllerFootballer");
        // Some models carry an optional footballer item, which is hidden here whichever branch ran
        // above.
        if (fbHelmet != null)
        {
            if (fbHelmet.OptionalItemToDisable != null)
            {
                fbHelmet.OptionalItemToDisable.SetActive(false);
            }
        }

        if (fromMenu)
        {
            // Turns the menu model 60 degrees about y.
            PlayerTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 60.0f, 0.0f));
        }

        #endregion
    }

    /// <summary>
    /// Sets up a fresh run. The helpers are created before ResetGameValues because the reset writes
    /// into playerMovement and gameCamera. After the model is built, the selections are recorded in
    /// GameData, so a later menu call can tell whether its model still matches. The rocket, glider,
    /// particles and shadow are then attached or parked, and the camera is aimed at the new target.
    /// </summary>
    public void CreatePlayer()
    {
        boostMult = 1.0f;
        boostHelicopter.OnStart();
        gameCamera = new GameCamera();
        playerMovement = new PlayerMovement();
        playerPowerups = new PlayerPowerups();
        ResetGameValues();

        #region CharacterModel
        CreateCharacterModel(false);

        GameData.CharacterUsedOnRun = PlayerData.CharacterSelected;
        GameData.BikeUsedOnRun = PlayerData.BikeSelected;
        GameData.BikeCostumeUsedOnRun = GameData.CurrentBikeCostume;
        GameData.CharacterCostumeUsedOnRun = PlayerData.CharacterCostumeSelected;
        #region Setup Death Rocket
        // The rocket is made once per run and muted to match the saved SFX setting. Further down
        // it is parented to the player and hidden until a death rocket starts.
        m_PlayerDeathRocket = (GameObject)Instantiate(PlayerDeathRocketPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
        m_PlayerDeathRocketAudio = m_PlayerDeathRocket.GetComponent<AudioSource>();
        MuteRocket(AudioManager.SFXMuted);
        #endregion
        // The animation helper needs the model, board and rocket, so it is created only after all
        // three exist.
        playerAnim = new PlayerAnimation(m_PlayerObject, m_PlayerHoverBoard, m_PlayerDeathRocket, GrindSparkParticles);
        m_PlayerHoverBoard.transform.localPosition = Vector3.zero;
        // Uses the glider made by CreateCharacterModel(false) above.
        m_PlayerGliderObject.transform.parent = PlayerTransform;
        m_PlayerGliderObject.transform.localPosition = Vector3.zero;
        m_PlayerGliderObject.SetActive(false);

        m_PlayerDeathRocket.transform.parent = PlayerTransform;
        m_PlayerDeathRocket.transform.localPosition = Vector3.zero;
        m_PlayerDeathRocket.SetActive(false);

        gameCamera.CreateNewCameraTarget(PlayerTransform);

        #endregion

        // The run starts in the first generated cell, with the cell timer at 0.348 of the way
        // along it.
        GameData.PlayerCurrentCell = granRunClass.m_cells[0];
        GameData.PlayerTimer = 0.348f;

        m_PlayerDirection = enCellDir.North;

        #region Shadow
        // The shadow is spawned far from the track and left inactive. Its scale is saved before
        // anything changes it, and UpdateLeanCamera positions it on each step.
        m_PlayerShadow = (GameObject)Instantiate(ShadowPrefab, new Vector3(-10000f, -10000f, -10000f), Quaternion.identity);
        m_PlayerShadow.SetActive(false);
        PlayerShadowTransform = m_PlayerShadow.transform;
        shadowScale = PlayerShadowTransform.localScale;

        #endregion

        #region Powerups
        // The helmet and jetpack controllers are optional components on the model. When the helmet
        // controller is present, it gets a helmet and a magnet helmet instance, both rotated -90
        // degrees about x.
        helmetController = (HelmetController)m_PlayerObject.GetComponent("HelmetController");
        if (helmetController != null)
        {
            helmetController.Setup((GameObject)Instantiate(PlayerHelmetPrefabs[0], new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(-90f, 0f, 0f))), (GameObject)Instantiate(MagnetHelmetPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(-90f, 0f, 0f))), PlayerTransform);
        }

        jetpackController = (JetpackController)m_PlayerObject.GetComponent("JetpackController");
        if (jetpackController != null)
        {
            jetpackController.Setup(PlayerTransform);
        }
        
        // The powerups receive the controllers as found, which may be null.
        playerPowerups.Start(helmetController, jetpackController, MultiplierParticles);

        #endregion

        #region Particles

        // The hill speed particles ride on the player and start hidden. UpdateRunSpeed shows them
        // only while OnHill.
        m_HillSpeedParticlesObject = (GameObject)Instantiate(HillSpeedParticlesObject, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
        m_HillSpeedParticlesObject.transform.parent = PlayerTransform;
        m_HillSpeedParticlesObject.transform.localPosition = Vector3.zero;
        m_HillSpeedParticlesObject.SetActive(false);

        #endregion

        // Snaps the cutscene camera to the main-menu view, then sets the follow camera's offset
        // and target to the new camera target.
        csGranRun.Instance.ApplyInstantCameraTransform(CutsceneCameraTransform.AGR2_MAINMENU, false);
        m_CameraSmoothFollow.SetLerp(new Vector3(0, 1.89f, -9.678480f), new Vector3(12.54398f, 0f, 0f));
        m_CameraSmoothFollow.SetNewTarget(gameCamera.cameraTarget.transform);
    }

    private void SetupHoverboardHolder() {
    }

    private void HideHoverboard() {
    }

    /// <summary>
    /// Enables or disables the rocket's AudioSource. It does nothing before CreatePlayer has made
    /// the rocket.
    /// </summary>
    public void MuteRocket(bool mute)
    {
        if (m_PlayerDeathRocketAudio != null)
        {
            if (mute)
                m_PlayerDeathRocketAudio.enabled = false;
            else
                m_PlayerDeathRocketAudio.enabled = true;
        }
    }

    /// <summary>
    /// Returns the per-run movement, pipe, coin-sampling and state values to their starting values.
    /// It needs the playerMovement and gameCamera instances that CreatePlayer constructs first.
    /// GameData.ResetData runs last.
    /// </summary>
    private void ResetGameValues()
    {
        boostMult = 1.0f;
        boardHolder = null;
        AudioManager.Manager.StopAll();
        canSpring = true;

        inPipe = false;
        ResetPlayerHeight();
        Position = Vector3.zero;
        playerMovement.m_tilt = 0f;
        playerMovement.m_TargetTilt = 0f;
        m_PreviousPositionForCoinCalc = Vector3.zero;

        playerMovement.m_PlayerSlide = 0f;
        currentPlayerState = PlayerState.Running;

        // Swipes buffered before the run are dropped, so they do not act on the first frames.
        m_InputManager.ClearSwipeData();
        GameData.ResetData();
    }

    #endregion

    #region Update Methods

    /// <summary>
    /// Runs one frame of player logic. Air time is counted first, even while the resurrection menu
    /// holds the player. A live player then runs input, fixed movement steps, pipe checks, the
    /// collision sweep, animation speeds, tutorial pacing, stumble and resurrection timers, in that
    /// order. The pipe and collision checks need the position that CalculateStep has just produced.
    /// A dead player instead settles onto the floor below.
    /// </summary>
    public void UpdatePlayer()
    {
        if (!IsOnGround())
        {
            timeInAir += Time.deltaTime;
            Achievements.AddProgressToSpecificAchievements(AchievementType.AirTime, Time.deltaTime);
        }
        if (m_IsInResurrectionMenu)
        {
            return;
        }

        if (!GameData.InCutscene)
            CheckAudio ();

        if ( currentPlayerState != PlayerState.Dead )
        {
            Mission.UpdateCurrentTile();
            UpdateInput();
            CalculateStep();
            if (inPipe)
            {
                // Checks the last sample from the previous sweep and the new position. If either
                // lies outside the pipe's box, inPipe is cleared.
                CheckInPipe(previousPlayerPos);
                CheckInPipe(PlayerTransform.position);
            }
            UpdateCollisions();
            playerAnim.UpdateAnimationSpeeds(PlayerUpdateTimeMultiplier);
            UpdateTutorial();
            UpdateStumble();
            UpdateResurrectionTimers();
        }
        else
        {
            Transform t = m_GamePlayer.PlayerTransform;

            // Raycast to move player down if floor changes
            Vector3 raycastOrigin = new Vector3(t.position.x, t.position.y + RAY_HEIGHT, m_GamePlayer.Position.z - 1.0f);
            RaycastHit raycastHit;
            int raycastLayerMask = m_BreakableLayerMask;
            // The ray starts RAY_HEIGHT above the body and one unit behind the stored z, and casts
            // down with the breakable layer excluded.
            Physics.Raycast(raycastOrigin, Vector3.down, out raycastHit, 1000, raycastLayerMask);

            // Above the hit point the body sinks at 3 units per second. Below it, the body snaps
            // up to the hit height.
            if (m_PlayerObject.transform.position.y > 0 + raycastHit.point.y)
            {
                m_PlayerObject.transform.Translate(Vector3.up * -3.0f * Time.deltaTime);
            }

            if (m_PlayerObject.transform.position.y < 0 + raycastHit.point.y)
            {
                m_PlayerObject.transform.position = new Vector3(
                    m_PlayerObject.transform.position.x,
                    0 + raycastHit.point.y,
                    m_PlayerObject.transform.position.z);
            }

            // Reset character rotation instantly
            m_PlayerObject.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
    }

    /// <summary>
    /// One fixed step. Speed comes first because UpdatePosition places the player from the cell
    /// timer that UpdateRunSpeed advances. Grind alignment follows while grinding.
    /// </summary>
    void IterativeUpdate(float dT)
    {
        UpdateRunSpeed(dT);
        UpdatePosition(dT);
        if (currentPlayerState == PlayerState.Grinding)
        {
            CheckGrindCurve(dT);
        }
    }

    /// <summary>
    /// Splits the frame time into steps of at most 1/60 second. A 0.04 second frame runs steps of
    /// 0.016667, 0.016667 and 0.006667. A zero-length frame runs no step.
    /// </summary>
    void CalculateStep()
    {
        float targetDT = 1.0f / 60.0f;
        float dT = Time.deltaTime;
        while (dT > 0)
        {
            float stepDT;
            if (dT >= targetDT)
                stepDT = targetDT;
            else
                stepDT = dT;
            dT -= stepDT;
            IterativeUpdate(stepDT);
        }
    }

    #endregion

    #region Input

    /// <summary>
    /// Every tap goes to the menu's glider handler, together with the current state.
    /// </summary>
    private void OnTapReceived(object sender, Touch t)
    {
        NMenuManager.Manager.TapGlider(currentPlayerState);
    }

    /// <summary>
    /// Decides whether a double tap may trigger a helmet. It is refused outside play, when dead, or
    /// before the tutorial is done, except on tutorial tiles whose names end in DoubleTap or
    /// FreeMove. Boost, helicopter and rocket states, and active powerups, also refuse it. Even
    /// when it is allowed, hill and ramp cells and the mega-ramp, flying and rocket states return
    /// early.
    /// </summary>
    private void OnDoubleTap(object sender, Touch t)
    {
        if (PlayerData.CompletedTutorial == false || GameData.GameState != GameState.Playing || currentPlayerState == PlayerState.Dead)
        {
            canDoubleTap = false;

            if(GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null && GameData.GameState == GameState.Playing)
            {
                string name = GameData.PlayerCurrentCell.TileDefinition.Name;

                if(name != null)
                {
                    if(name.StartsWith("Tutorial") || name.StartsWith("Tut"))
                    {
                        //the double tap tut
                        if(name.EndsWith("DoubleTap") || name.EndsWith("FreeMove"))
                        {
                            canDoubleTap = true;
                        }
                    }
                }
            }
        }
        else if (currentPlayerState == PlayerState.BoostHelicopterStart || currentPlayerState == PlayerState.BoostHelicopter || currentPlayerState == PlayerState.DeathRocket)
        {
            canDoubleTap = false;
        }
        else if (NMenuManager.Manager.GetMenuPlay().PowerupsActive() == true)
        {
            canDoubleTap = false;
        }
        else
        {
            canDoubleTap = true;
        }

        #region Allow Double Tap to use Power Ups

        if (canDoubleTap && GameData.PlayerCurrentCell != null)
        {
            if (GameData.PlayerCurrentCell.CellType == enCellType.Hill_Down || 
                GameData.PlayerCurrentCell.CellType == enCellType.Mega_Ramp_Start || 
                GameData.PlayerCurrentCell.CellType == enCellType.Mega_Ramp ||
                currentPlayerState == PlayerState.MegaRamp ||
                currentPlayerState == PlayerState.Flying ||
                currentPlayerState == PlayerState.DeathRocket)
            {
                return;
            }

            if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
            {
                string name = GameData.PlayerCurrentCell.TileDefinition.Name;
                // On the double-tap tutorial tile, a helmet is granted if the player has none. The
                // tile name is then cleared, so the grant happens once and any Tutorial Slow
                // pacing on that tile ends.
                if (name != null && name.StartsWith("Tutorial") && name.EndsWith("DoubleTap"))
                {
                    if (GameData.HelmetQuantity <= 0)
                    {
                        GameData.HelmetQuantity = 1;
                    }

                    GameData.PlayerCurrentCell.TileDefinition.Name = string.Empty;
                }
            }

            if (helmetController.ShowHelmet())
            {
                // Auto-activate helmet
                SetupHoverboardHolder();
            }
        }

        #endregion
    }

    /// <summary>
    /// Turns swipes into lane changes, slides and jumps while playing, alive and unpaused. Before
    /// the tutorial is done everything starts forbidden, and only the action named by the current
    /// tutorial tile is allowed. Jump and slide tutorials also wait until the cell timer passes
    /// 0.35. Performing a tutorial action clears the tile name, which ends that tile's slowdown in
    /// UpdateTutorial. Only the Running, Halfpipe and Grinding states take swipes.
    /// </summary>
    private void OnSwipeReceived(object sender, Swipe.SwipeDirection s)
    {
        if (GameData.GameState == GameState.Playing && currentPlayerState != PlayerState.Dead
            && !GameData.IsPaused)
        {
            bool allowLeft = true;
            bool allowRight = true;
            bool allowJump = true;
            bool allowSlide = true;

            if (PlayerData.CompletedTutorial == false)
            {
                allowLeft = false;
                allowRight = false;
                allowJump = false;
                allowSlide = false;

                if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
                {
                    string name = GameData.PlayerCurrentCell.TileDefinition.Name;
                    if (name != null && (name.StartsWith("Tutorial") || name.StartsWith("Tut")))
                    {
                        if (name.EndsWith("Swipe Left") || name.EndsWith("Swipe Left 2"))
                        {
                            allowLeft = true;
                        }
                        else if (name.EndsWith("Swipe Right"))
                        {
                            allowRight = true;
                        }
                        else if (name.EndsWith("Sliding") || name.EndsWith("Sliding 2"))
                        {
                            if (GameData.PlayerTimer > 0.35f) allowSlide = true;
                        }
                        else if (name.EndsWith("Jumping") || name.EndsWith("Jumping 2"))
                        {
                            if (GameData.PlayerTimer > 0.35f) allowJump = true;
                        }
                        else if (name.EndsWith("FreeMove"))
                        {
                            allowLeft = true; allowRight = true; allowJump = true; allowSlide = true;
                        }
                    }
                }
            }

            if (currentPlayerState == PlayerState.Running || currentPlayerState == PlayerState.Halfpipe || currentPlayerState == PlayerState.Grinding)
            {
                // Lane changes need normal or slower time and no turn in this cell. Slides and
                // jumps below do not need these.
                if ((PlayerUpdateTimeMultiplier <= 1.0f && !m_HasTurned))
                {

                    if (s == Swipe.SwipeDirection.Left && allowLeft)
                    {
                        if (currentPlayerState == PlayerState.Running || currentPlayerState == PlayerState.Grinding)
                        {
                            //change lane left
                            if (!inPipe)
                            {
                                // A left change lowers the target tilt by 1.5 and turns on side
                                // checks, so CheckLeft can push the player back off a wall.
                                checkSides = true;
                                m_MovingLeft = true;
                                playerMovement.m_TargetTilt -= 1.5f;

                                playerAnim.ChangeLane(true, IsOnGround());
                                Mission.AddProgressToMissions(MissionType.ChangeLanes, 1);

                                // Clear the tutorial name so we can move on
                                if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
                                {
                                    string name = GameData.PlayerCurrentCell.TileDefinition.Name;
                                    if (name != null && name.StartsWith("Tutorial"))
                                    {
                                        if (name.EndsWith("Swipe Left") || name.EndsWith("Swipe Left 2"))
                                        {
                                            GameData.PlayerCurrentCell.TileDefinition.Name = string.Empty;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (s == Swipe.SwipeDirection.Right && allowRight)
                    {
                        if (currentPlayerState == PlayerState.Running || currentPlayerState == PlayerState.Grinding)
                        {
                            //change lane right 
                            if (!inPipe)
                            {
                                checkSides = true;
                                m_MovingLeft = false;
                                playerMovement.m_TargetTilt += 1.5f;

                                playerAnim.ChangeLane(false, IsOnGround());
                                Mission.AddProgressToMissions(MissionType.ChangeLanes, 1);

                                // Clear the tutorial name so we can move on
                                if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
                                {
                                    string name = GameData.PlayerCurrentCell.TileDefinition.Name;
                                    if (name != null && name.StartsWith("Tutorial") && name.EndsWith("Swipe Right"))
                                    {
                                        GameData.PlayerCurrentCell.TileDefinition.Name = string.Empty;
                                    }
                                }
                            }
                        }
                    }

                    // A target beyond ±1.5 after the change makes the player stumble toward the
                    // side of the last lane change.
                    if (playerMovement.m_TargetTilt < -1.5f || playerMovement.m_TargetTilt > 1.5f)
                    {
                        Stumble(m_MovingLeft);
                    }
                }

                if (s == Swipe.SwipeDirection.Down && allowSlide)
                {
                    // A slide is refused only while grinding on the ground.
                    if (currentPlayerState != PlayerState.Grinding || !IsOnGround())
                    {
                        playerMovement.OnSlide(playerAnim);

                        // Moves us onto the next tile after doing the slide tutorial
                        if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
                        {
                            string name = GameData.PlayerCurrentCell.TileDefinition.Name;
                            if (name != null && name.StartsWith("Tutorial"))
                            {
                                if (name.EndsWith("Sliding") || name.EndsWith("Sliding 2"))
                                {
                                    GameData.PlayerCurrentCell.TileDefinition.Name = string.Empty;
                                }
                            }
                        }
                    }
                }
                // Jumps are refused inside a pipe. OnJump may still queue or drop the request.
                if (s == Swipe.SwipeDirection.Up && allowJump && !inPipe)
                {
                    OnJump();

                    // Moves us onto the next tile after doing the jump tutorial
                    if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
                    {
                        string name = GameData.PlayerCurrentCell.TileDefinition.Name;
                        if (name != null && name.StartsWith("Tutorial"))
                        {
                            if (name.EndsWith("Jumping") || name.EndsWith("Jumping 2"))
                            {
                                GameData.PlayerCurrentCell.TileDefinition.Name = string.Empty;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restarts the jump clock and air time without applying any force.
    /// </summary>
    public void resetTime()
    {
        JumpStartTime = Time.time;
        timeInAir = 0f;
    }

    /// <summary>
    /// Starts a jump at 3.84 times jumpMod, but only ever raises the jump velocity. A spring passes
    /// 2, which gives 7.68, and a jump during a faster rise keeps the faster value. The slide is
    /// cancelled, the animation and sound play, and missions count plain and double jumps
    /// separately. A double jump also fires the jetpack.
    /// </summary>
    private void ApplyJumpForce(bool doubleJump = false, float jumpMod = 1)
    {
        JumpStartTime = Time.time;
        timeInAir = 0f;
        if (3.8400002f * jumpMod > playerMovement.m_PlayerJumpVelocity)
        {
            playerMovement.m_PlayerJumpVelocity = 3.8400002f * jumpMod;
            WorkOutMaxJumpHeight(playerMovement.m_PlayerJumpVelocity, -7.3799996f);
        }

        playerMovement.m_PlayerSlide = 0;
        playerAnim.Jump(doubleJump);

        playerMovement.OnJump();
        
        GameAudioController.PlayJump();

        if (!doubleJump)
        {
            Mission.AddProgressToMissions(MissionType.Jumps, 1);
        }
        else
        {
            Mission.AddProgressToMissions(MissionType.DoubleJump, 1);
            jetpackController.Jump();
        }
    }

    /// <summary>
    /// A jump is made on the ground, or in the air when the powerup allows a double jump that has
    /// not been used since the last landing. In a no-jump zone nothing happens. In the air with no
    /// double jump left, a falling player's request is queued to fire on landing, and a rising
    /// player's request is dropped.
    /// </summary>
    private void OnJump()
    {
        if (IsOnGround() || (playerPowerups.CanDoubleJump && canDoubleJump))

        #region Double Jump
        {
            if (!NoJumpZone.IsInNoJumpZone(PlayerTransform.position))
            {
                if (IsOnGround())
                {
                    ApplyJumpForce(false, 1.0f);
                }
                else
                {
                    ApplyJumpForce(true);
                    canDoubleJump = false;
                }

                gameCamera.SetJumpUp(true);
            }
            else
            {
                Debug.Log("Was in no jump zone!");
            }
        }
        #endregion
        else if (playerMovement.m_PlayerJumpVelocity < 0)
        {
            // Stamped with the request time. UpdateRunSpeed drops it after 0.4 seconds, and
            // OnJumpLanded turns it into a jump if the player lands first.
            QueueableAction action = new QueueableAction();
            action.Type = QueueableAction.QueueableActionType.JUMP;
            action.TimeOfArrival = Time.time;
            m_ActionQueue.Add(action);
        }
    }

    private void UpdateInput()
    {
    }

    #endregion

    #region Collisions

    /// <summary>
    /// Casts left from a point 0.85 ahead and, if that misses, from a point 0.1 behind. A wall
    /// closer than 0.2 raises the target tilt back by 1.5 when the player was moving left, makes
    /// the player stumble left and ends side checks for this lane change. A farther hit changes
    /// nothing, and the checks continue on the next step.
    /// </summary>
    public void CheckLeft(Vector3 pos)
    {
        RaycastHit rayHit;
        if (Physics.Raycast(pos + PLAYER_RAY_OFFSET_SIDE, Vec3Left, out rayHit, 100f, m_SideCheckCollisionMask))
        {
            if (rayHit.distance < 0.2f)
            {
                if (m_MovingLeft)
                {
                    playerMovement.m_TargetTilt += 1.5f;
                }

                Stumble(true);
                checkSides = false;
            }
        }
        else if (Physics.Raycast(pos + PLAYER_RAY_OFFSET_SIDE2, Vec3Left, out rayHit, 100f, m_SideCheckCollisionMask))
        {
            if (rayHit.distance < 0.2f)
            {
                if (m_MovingLeft)
                {
                    playerMovement.m_TargetTilt += 1.5f;
                }
                Stumble(true);
                checkSides = false;
            }
        }
    }

    /// <summary>
    /// Mirrors CheckLeft. It casts right and, when the player was moving right, lowers the target
    /// tilt by 1.5 on a wall closer than 0.2.
    /// </summary>
    public void CheckRight(Vector3 pos)
    {
        RaycastHit rayHit;
        if (Physics.Raycast(pos + PLAYER_RAY_OFFSET_SIDE, Vec3Right, out rayHit, 100f, m_SideCheckCollisionMask))
        {
            if (rayHit.distance < 0.2f)
            {
                if (!m_MovingLeft)
                {
                    playerMovement.m_TargetTilt -= 1.5f;
                }

                Stumble(false);
                checkSides = false;
            }
        }
        else if (Physics.Raycast(pos + PLAYER_RAY_OFFSET_SIDE2, Vec3Right, out rayHit, 100f, m_SideCheckCollisionMask))
        {
            if (rayHit.distance < 0.2f)
            {
                if (!m_MovingLeft)
                {
                    playerMovement.m_TargetTilt -= 1.5f;
                }
                Stumble(false);
                checkSides = false;
            }
        }
    }

    /// <summary>
    /// Keeps a grinding player on the rail. A ray cast right on the grind layer from below-left
    /// finds the rail. If the rail's x plus 0.01 is more than 0.75 from the target tilt, the target
    /// moves 1.5 toward it, and grindMod keeps the remainder. With target 0 and the rail at x 1.0,
    /// 1.01 exceeds 0.75, so the target becomes 1.5 and grindMod is -0.49. A second ray from
    /// farther left is tried if the first misses.
    /// </summary>
    public void CheckGrindCurve(float dt)
    {
        Mission.AddProgressToMissions(MissionType.GrindForSeconds, dt);

        RaycastHit rayHit;
        if (IsOnGround() && Physics.Raycast(
            m_PlayerObject.transform.position + PLAYER_RAY_OFFSET_GRIND, 
            Vec3Right, out rayHit, 100f, 
            m_GrindCurveCheckCollisionMask))
        {
            Debug.DrawLine(m_PlayerObject.transform.position + PLAYER_RAY_OFFSET_GRIND, rayHit.point);
            if (rayHit.point.x + 0.01f < playerMovement.m_TargetTilt - (0.75f))
            {
                playerMovement.m_TargetTilt -= 1.5f;
            }
            else if (rayHit.point.x + 0.01f > playerMovement.m_TargetTilt + (0.75f))
            {
                playerMovement.m_TargetTilt += 1.5f;
            }
            playerMovement.grindMod = rayHit.point.x + 0.01f - playerMovement.m_TargetTilt;
        }
        else if (IsOnGround() && Physics.Raycast(
            m_PlayerObject.transform.position + PLAYER_RAY_OFFSET_GRIND2, 
            Vec3Right, out rayHit, 100f, 
            m_GrindCurveCheckCollisionMask))
        {
            Debug.DrawLine(m_PlayerObject.transform.position + PLAYER_RAY_OFFSET_GRIND, rayHit.point);
            if (rayHit.point.x + 0.01f < playerMovement.m_TargetTilt - (0.75f))
            {
                playerMovement.m_TargetTilt -= 1.5f;
            }
            else if (rayHit.point.x + 0.01f > playerMovement.m_TargetTilt + (0.75f))
            {
                playerMovement.m_TargetTilt += 1.5f;
            }
            playerMovement.grindMod = rayHit.point.x + 0.01f - playerMovement.m_TargetTilt;
        }
    }

    /// <summary>
    /// The riding sound gets the inverse of canJumpLand and the current state.
    /// </summary>
    private void CheckAudio()
    {
        GameAudioController.PlayRiding(!canJumpLand, currentPlayerState);
    }

    #endregion

    /// <summary>
    /// Grounded means the last ground ray from PlayerMovement is within 0.56 units, just past
    /// RAY_HEIGHT of 0.55. In the ShouldInstaDrop cases the limit is 0.75. For example, a hit at
    /// 0.6 counts as grounded on a Hill-tagged surface but not on ordinary track.
    /// </summary>
    public bool IsOnGround()
    {
        if (ShouldInstaDrop())
        {
            if (playerMovement.m_GroundRayCast.distance <= 0.75f)
            {
                return true;
            }
        }
        else
        {
            if (playerMovement.m_GroundRayCast.distance <= 0.56f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the ground under the player is tagged Hill, when the state is OnHill or Halfpipe,
    /// or when the player is grinding with a rail still ahead. It is never true on a
    /// Mega_Ramp_Start cell. Because &amp;&amp; binds before ||, only the Hill tag test needs a hit
    /// transform.
    /// </summary>
    public bool ShouldInstaDrop()
    {
        if (playerMovement.m_GroundRayCast.transform != null && playerMovement.m_GroundRayCast.transform.tag == "Hill" ||
                    (currentPlayerState == PlayerState.OnHill || currentPlayerState == PlayerState.Halfpipe || (currentPlayerState == PlayerState.Grinding && CheckFutureGrind())))
        {
            if (GameData.PlayerCurrentCell.CellType != enCellType.Mega_Ramp_Start)
            {
                return true;
            }
        }
        return false;
    }

    #region Obstacle collision
    /// <summary>
    /// Tests one sample point for obstacles ahead. In the helicopter and rocket states nothing is
    /// tested, but previousPlayerPos still advances, so the next sweep does not span the skipped
    /// stretch. Otherwise a CheckIfCollides lookup is tried at the sample, and then a forward
    /// raycast from the previous sample. Sliding uses the mask that also skips the spring and
    /// slidable layers.
    /// </summary>
    private void CalculateForwardCollisionForPosition(Vector3 playerPosition)
    {
        if (currentPlayerState == PlayerState.BoostHelicopterStart || currentPlayerState == PlayerState.BoostHelicopter || currentPlayerState == PlayerState.DeathRocket)
        {
            previousPlayerPos = playerPosition;
            return;
        }

        int maskToUse = m_ForwardCollisionMask;
        if (playerMovement.m_PlayerSlide > 0f)
        {
            maskToUse = m_SlidingCollisionMask;
        }

        bool canHarm = true;

        // Prevent a hit if we are about to go into the left/right lane
        if (previousPlayerPos == Vector3.zero)
        {
            previousPlayerPos = playerPosition;
        }
        bool hitBoth = false;
        // When the tilt is more than 0.15 from its target, the player is between lanes. The lead
        // point 0.9 ahead on the side being moved to is then tested, and a hit counts as full
        // (hitBoth) only if that point also collides. Otherwise a harmful hit causes a stumble
        // instead of death. Settled in a lane, every hit is full. Each test point is raised 0.25
        // while the jump velocity is positive.
        if (Mathf.Abs(playerMovement.m_tilt - playerMovement.m_TargetTilt) > 0.15f)
        {
            if (m_MovingLeft)
            {
                if (granRunClass.CheckIfCollides(playerPosition + PLAYER_RAY_OFFSET_LEFT + Vector3.forward * 0.9f + (playerMovement.m_PlayerJumpVelocity > 0f ? Vector3.up * 0.25f: Vector3.zero)) != null)
                {
                    hitBoth = true;
                }
            }
            if (!m_MovingLeft)
            {
                if (granRunClass.CheckIfCollides(playerPosition + PLAYER_RAY_OFFSET_RIGHT + Vector3.forward * 0.9f + (playerMovement.m_PlayerJumpVelocity > 0f ? Vector3.up * 0.25f : Vector3.zero)) != null)
                {
                    hitBoth = true;
                }
            }
        }
        else
        {
            hitBoth = true;
        }

        // Collision detection for obstacles

        Transform rayTran = granRunClass.CheckIfCollides(playerPosition + PLAYER_RAY_OFFSET + (playerMovement.m_PlayerJumpVelocity > 0 ? Vector3.up * 0.25f : Vector3.zero));
        // A CheckIfCollides result wins. The raycast below is used only when that lookup finds
        // nothing.
        if (rayTran != null)
        {
            CheckFrontRayTran(rayTran, canHarm, hitBoth);
        }
        else if (Physics.Raycast(previousPlayerPos + PLAYER_RAY_OFFSET + (playerMovement.m_PlayerJumpVelocity > 0 ? Vector3.up * 0.25f : Vector3.zero), Vec3Forward, out m_FrontRayCast, 1000f, maskToUse))
        {
            Transform rayTran2 = m_FrontRayCast.transform;
            // The raycast hit counts if it is closer than 0.2, or closer to the current point than
            // the previous sample is. Ignoring the small ray offset, moving from z 10 to 10.3 with
            // a hit at 10.2 gives 0.1 < 0.3, so it counts. A hit at 12 gives 1.7 and is left for
            // later samples.
            if (m_FrontRayCast.distance < 0.2f || Mathf.Abs((m_FrontRayCast.point - (playerPosition + PLAYER_RAY_OFFSET)).magnitude)
                < Mathf.Abs((previousPlayerPos - (playerPosition + PLAYER_RAY_OFFSET)).magnitude))
            {
                CheckFrontRayTran(rayTran2, canHarm, hitBoth);
            }
        }

        //Check if we hit pipes while sliding
        if (playerMovement.m_PlayerSlide > 0f)
        {
            // A sliding player is probed again with the normal forward mask. A close hit whose
            // parent is tagged Pipe puts the player into that pipe.
            if (Physics.Raycast(previousPlayerPos + PLAYER_RAY_OFFSET, Vec3Forward, out m_FrontRayCast, 1000f, m_ForwardCollisionMask))
            {
                Transform rayTran2 = m_FrontRayCast.transform;
                if (m_FrontRayCast.distance < 0.1f ||
                    Mathf.Abs((m_FrontRayCast.point - (playerPosition + PLAYER_RAY_OFFSET)).magnitude) < Mathf.Abs((previousPlayerPos - (playerPosition + PLAYER_RAY_OFFSET)).magnitude))
                {
                    string tag = rayTran2.parent.tag;
                    if (tag == "Pipe")
                    {
                        inPipe = true;
                        pipeCollider = rayTran2.GetComponent<BoxCollider>();
                    }
                }
            }
        }

        // Stored last, so the next sample sweeps from here.
        previousPlayerPos = playerPosition;
    }

    /// <summary>
    /// Acts on an obstacle found by the forward check. Springs bounce the player at most once per
    /// 0.5 seconds and never harm. A Pipe parent reached on the ground enters the pipe harmlessly.
    /// For a full hit on anything not tagged HarmlessObstacle, the parent's SmashObstacle is
    /// notified and its ObstacleOverride, if any, picks the death animation and sound. The outcome
    /// is death on a harmful full hit unless invincible, a stumble on a harmful partial hit, and
    /// nothing otherwise.
    /// </summary>
    void CheckFrontRayTran(Transform frontRayTran, bool canHarm, bool hitBoth)
    {
        string frontRayString = String.Empty;
        if (frontRayTran.parent != null)
        {
            frontRayString = frontRayTran.parent.tag;
        }

        Transform hittedTran = null;
        if (frontRayTran.tag == "Spring")
        {
            canHarm = false;
            if (canSpring)
            {
                Mission.AddProgressToMissions(MissionType.Spring, 1);
                GameAudioController.PlaySpring();
                ApplyJumpForce(false, 2.0f);

                canSpring = false;
                StartCoroutine(ResetSpring());
            }
        }
        else if (IsOnGround())
        {
            if (frontRayString == "Pipe")
            {
                inPipe = true;
                pipeCollider = frontRayTran.GetComponent<BoxCollider>();
                canHarm = false;
            }
        }

        // The hit sound plays only when the hit can still harm, so spring and pipe hits stay
        // silent.
        if (frontRayTran.tag != "HarmlessObstacle" && hitBoth)
        {
            // To set the type of animation when the player gets hit by a obstacle.
            deathAnim = AGObstacleDefinition.AnimationType.DEFAULT;
            hittedTran = frontRayTran.parent.transform;
            bool justHitFacingForward = true;
            if(hittedTran.GetComponent<SmashObstacle>() != null)
            {
                hittedTran.GetComponent<SmashObstacle>().OnHit(justHitFacingForward);
            }
            if (hittedTran.GetComponent<ObstacleOverride>())
            {
                deathAnim = hittedTran.GetComponent<ObstacleOverride>().animationToPlay;
                obsHitSound = hittedTran.GetComponent<ObstacleOverride>().hitSoundToPlay;
            }
            else
            {
                deathAnim = AGObstacleDefinition.AnimationType.DEFAULT;
                obsHitSound = AGObstacleDefinition.HitSound.DEFAULT;
            }
            if (canHarm)
            {
                GameAudioController.PlayObstacleHit(obsHitSound);
            }
        }
        else if (frontRayTran.tag == "HarmlessObstacle" || frontRayTran.tag == "Grind")
        {
            // This branch runs only when the one above did not, so a Grind-tagged hit clears harm
            // only when hitBoth is false.
            canHarm = false;
        }

        frontRayString = frontRayTran.tag;

        if (canHarm && hitBoth)
        {
            if (!GameData.IsInvincible)
            {
                KillPlayer(false, hittedTran);
            }
        }
        else if (canHarm && !hitBoth)
        {
            Stumble(true);
        }
    }
    #endregion

    #region Direction Utilities Methods

    private Vector3 ReOrient(Vector3 vec)
    {
        switch (GameData.PlayerCurrentCell.CellDirection)
        {
            case enCellDir.East:
                return new Vector3(vec.z, 0, -vec.x);
            case enCellDir.South:
                return new Vector3(-vec.x, vec.y, -vec.z);
            case enCellDir.West:
                return new Vector3(-vec.z, 0, vec.x);
            default:
                return vec;
        }
    }

    /// <summary>
    /// World-space forward for the player's direction: North is +z, East is +x, South is -z and
    /// West is -x. Vec3Left and Vec3Right below are the matching 90 degree turns.
    /// </summary>
    private Vector3 Vec3Forward
    {
        get
        {
            switch (m_PlayerDirection)
            {
                case enCellDir.East:
                    return Vector3.right;
                case enCellDir.South:
                    return Vector3.back;
                case enCellDir.West:
                    return Vector3.left;
                default:
                    return Vector3.forward;
            }
        }
    }

    private Vector3 Vec3Left
    {
        get
        {
            switch (m_PlayerDirection)
            {
                case enCellDir.East:
                    return Vector3.forward;
                case enCellDir.South:
                    return Vector3.right;
                case enCellDir.West:
                    return Vector3.back;
                default:
                    return Vector3.left;
            }
        }
    }

    private Vector3 Vec3Right
    {
        get
        {
            switch (m_PlayerDirection)
            {
                case enCellDir.East:
                    return Vector3.back;
                case enCellDir.South:
                    return Vector3.left;
                case enCellDir.West:
                    return Vector3.forward;
                default:
                    return Vector3.right;
            }
        }
    }
    #endregion
    #region Coins Calculation
    /// <summary>
    /// The player position at the end of the last collision sweep. The next sweep interpolates from
    /// here.
    /// </summary>
    Vector3 m_PreviousPositionForCoinCalc = Vector3.zero;
    /// <summary>
    /// Sweeps from last frame's position to this one, so the coin and obstacle checks cover the
    /// path between frames. The step is 1 over the frame time in 16 ms units, rounded; when that
    /// count is 2, as for a 33 ms frame, the points at 0 and 0.5 of the way are checked. The end
    /// point itself is sampled as the start of the next sweep. The loop stops as soon as the player
    /// dies.
    /// </summary>
    private void UpdateCollisions()
    {
        Vector3 currentPositionForCoinCalc = PlayerTransform.position;
        float frameTimeFactor = 1.0f / AVUtility.RoundFloatToInt((Time.deltaTime / 0.016f));
        for (float time = 0; time < 1.0f && currentPlayerState != PlayerState.Dead; time += frameTimeFactor)
        {
            Vector3 checkingPosition = Vector3.Lerp(m_PreviousPositionForCoinCalc, currentPositionForCoinCalc, time);
            UpdateCoins(checkingPosition);
            UpdateCoinRings(checkingPosition);
            if (currentPlayerState != PlayerState.DeathRocket)
            {
                playerPowerups.UpdatePowerUpCollisions(checkingPosition);
            }
            CalculateForwardCollisionForPosition(checkingPosition);
        }

        // Powerups and the helmet advance by the whole frame once, after the sweep.
        playerPowerups.UpdatePowerups(Time.deltaTime);

        if (helmetController.UpdateHelmet(Time.deltaTime))
        {
            HideHoverboard();
        }

        m_PreviousPositionForCoinCalc = currentPositionForCoinCalc;
        // The cell is advanced last, after all samples have used the old current cell.
        UpdateDistance();
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// Speed factor for tutorial pacing: 1 normally, and down to 0 to hold the player still on a
    /// Tutorial Slow tile.
    /// </summary>
    float tutorialMult = 1.0f;

    /// <summary>
    /// On a tile named Tutorial Slow, speed falls linearly to 0 as the cell timer nears the action
    /// point. This stops the player until the action clears the tile name. Jumping tiles fall from
    /// 0.98 at 0.35 to 0 at 0.42; at 0.38 the factor is 0.04 × 14 = 0.56. Sliding tiles fall from 1
    /// at 0.3 to 0 at 0.4, and other slow tiles from 1 at 0.2 to 0 at 0.4. Off such tiles the
    /// factor returns to 1.
    /// </summary>
    private void UpdateTutorial()
    {
        if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
        {
            string name = GameData.PlayerCurrentCell.TileDefinition.Name;
            if (name != null && name.StartsWith("Tutorial Slow"))
            {
                if (name.EndsWith("Jumping") || name.EndsWith("Jumping 2"))
                {
                    if (GameData.PlayerTimer > 0.42f)
                    {
                        tutorialMult = 0f;
                    }
                    else if (GameData.PlayerTimer > 0.35f)
                    {
                        tutorialMult = (0.42f - GameData.PlayerTimer) * 14;
                    }
                }
                else if (name.EndsWith("Sliding") || name.EndsWith("Sliding 2"))
                {
                    if (GameData.PlayerTimer > 0.4f)
                    {
                        tutorialMult = 0f;
                    }
                    else if (GameData.PlayerTimer > 0.3f)
                    {
                        tutorialMult = (0.4f - GameData.PlayerTimer) * 10;
                    }
                }
                else
                {
                    if (GameData.PlayerTimer > 0.4f)
                    {
                        tutorialMult = 0f;
                    }
                    else if (GameData.PlayerTimer > 0.2f)
                    {
                        tutorialMult = (0.4f - GameData.PlayerTimer) * 5;
                    }
                }
            }
            else
            {
                if (tutorialMult < 1f)
                    tutorialMult = 1;
            }
            // Reaching a TutorialEnd cell marks the tutorial complete and logs the event once,
            // since the flag blocks repeats.
            if (GameData.PlayerCurrentCell.CellType == enCellType.TutorialEnd && PlayerData.CompletedTutorial == false)
            {
                PlayerData.CompletedTutorial = true;
                GoogleAnalytics.Instance.LogEvent("Tutorial", "Completed", "Completed", 1);
            }
        }
        else
        {
            if (tutorialMult < 1f)
                tutorialMult = 1;
        }

        GameData.TutorialSpeed = tutorialMult;
    }
    #endregion

    #region Resurrect
    /// <summary>
    /// Puts a revived player back on the track. Resurrection protection is turned on, the direction
    /// is taken from the current cell, the board is reattached (the death rocket detaches it),
    /// height and jump are reset, and the running animation is restored.
    /// </summary>
    public void ActivatePaidResurrection()
    {
        GameData.IsResurrectionActive = true;
        m_PlayerDirection = GameData.PlayerCurrentCell.CellDirection;
        m_PlayerHoverBoard.transform.parent = PlayerTransform;
        m_PlayerHoverBoard.transform.localPosition = Vector3.zero;
        ResetPlayerHeight();
        playerAnim.m_playerAnimationState = PlayerAnimation.AnimationState.RUNNING;
        NMenuManager.Manager.OnResurrectionUsed();
    }

    private bool CanUseResurrect()
    {
        if (GameData.GameState != GameState.Playing)
        {
            return false;
        }

        if (GameData.IsResurrectionActive || GameData.IsSuperResurrectionActive)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Counts down active resurrection protection. If it runs out before 0.3 of the cell, it ends
    /// at once. Later in the cell it stays on and the cell is marked RezUsedOnCell, and
    /// UpdateDistance ends it when the cell is left. The cooldown ticks only while no resurrection
    /// is active.
    /// </summary>
    public void UpdateResurrectionTimers()
    {
        // Update resurrect timers
        if (GameData.IsResurrectionActive)
        {
            GameData.ResurrectionTimeLeft -= Time.deltaTime;

            if (GameData.ResurrectionTimeLeft <= 0)
            {
                // Check if we have passed the middle of the cell
                if (GameData.PlayerTimer < 0.3f)
                {
                    GameData.IsResurrectionActive = false;
                }
                else if (!GameData.PlayerCurrentCell.RezUsedOnCell)
                {
                    GameData.PlayerCurrentCell.RezUsedOnCell = true;
                }
            }
        }

        if (!GameData.IsResurrectionActive && !GameData.IsSuperResurrectionActive)
        {
            GameData.ResurrectionCooldownLeft -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Ends both kinds of resurrection and starts a 4 second cooldown.
    /// </summary>
    private void OnUsedResurrection()
    {
        GameData.ResurrectionTimeLeft = 0;
        GameData.IsResurrectionActive = false;
        GameData.IsSuperResurrectionActive = false;
        GameData.ResurrectionCooldownLeft = 4f;
    }
    #endregion

    #region Update Location

    /// <summary>
    /// Computes this step's speed and advances the cell timer and score. Base speed grows with
    /// timeRunning, rising by 0.4 over TimeTillMaxSpeed seconds, clamped to MinSpeed..MaxSpeed;
    /// testing mode can fix it instead. The state then reshapes it: hills replace it, boost states
    /// multiply it, and the tutorial factor applies last. A paused or cutscene step changes none of
    /// this but still prunes old queued jumps.
    /// </summary>
    void UpdateRunSpeed(float dTime)
    {
        if (GameData.GameState != GameState.Pause && !GameData.InCutscene)
        {
            if (PlayerData.CompletedTutorial == true)
            {
                timeRunning += dTime;
            }
            if (REMain.IsInTestingMode && !REMain.IsIncrementingSpeed)
            {
                GameData.PlayerRunSpeed = REMain.TestingSpeed;
            }
            else
            {
                // At timeRunning equal to TimeTillMaxSpeed the unclamped speed is MinSpeed + 0.4.
                GameData.PlayerRunSpeed = GameConstants.MinSpeed + (timeRunning * 0.4f / GameConstants.TimeTillMaxSpeed);
                GameData.PlayerRunSpeed = Mathf.Clamp(GameData.PlayerRunSpeed, GameConstants.MinSpeed, GameConstants.MaxSpeed);
            }
            
            // The mystery box chance is 0 for the first 25 seconds. After that it starts at
            // MinMysteryBoxChance, grows by MaxMysteryBoxChance every TimeTillMaxMysteryBox
            // seconds, and is clamped between the two.
            if (timeRunning > 25f)
            {
                GameData.MysteryBoxChance = GameConstants.MinMysteryBoxChance + (timeRunning - 25f) * GameConstants.MaxMysteryBoxChance / GameConstants.TimeTillMaxMysteryBox;
                GameData.MysteryBoxChance = Mathf.Clamp(GameData.MysteryBoxChance, GameConstants.MinMysteryBoxChance, GameConstants.MaxMysteryBoxChance);
            }
            else
            {
                GameData.MysteryBoxChance = 0f;
            }

            // Spawn speed takes the base speed before hills, boosts and tutorial pacing change it.
            GameData.PlayerSpawnSpeed = GameData.PlayerRunSpeed;

            if (currentPlayerState == PlayerState.OnHill || currentPlayerState == PlayerState.MegaRamp)
            {
                if (GameData.PlayerCurrentCell.CellType != enCellType.Mega_Ramp_Start)
                {
                    // On hills the speed is replaced by hillMult × 0.5, with hillMult easing
                    // toward 2, so the speed approaches 1.0 whatever the base was. boostMult eases
                    // back toward 1 but is not applied here.
                    hillMult = Mathf.Lerp(hillMult, 2.0f, dTime * 0.3f);
                    boostMult = Mathf.Lerp(boostMult, 1.0f, dTime * 1.0f);
                    GameData.PlayerRunSpeed = (hillMult * 0.5f);

                    if (currentPlayerState == PlayerState.OnHill)
                    {
                        m_HillSpeedParticlesObject.SetActive(true);
                    }
                    else
                    {
                        m_HillSpeedParticlesObject.SetActive(false);
                    }
                }
                else
                {
                    // On a Mega_Ramp_Start cell the hill easing is reset and the normal boosted
                    // base speed is used.
                    hillMult = 1;
                    boostMult = Mathf.Lerp(boostMult, 1.0f, dTime * 1.0f);
                    GameData.PlayerRunSpeed *= boostMult;
                    m_HillSpeedParticlesObject.SetActive(false);
                }
            }
            else if (currentPlayerState == PlayerState.DeathRocket)
            {
                // In the death rocket the speed is 0.4 × boostMult, with boostMult easing toward
                // rocketSpeed; with rocketSpeed at 4 it heads for 1.6.
                boostMult = Mathf.Lerp(boostMult, rocketSpeed, dTime * 0.3f);
                GameData.PlayerRunSpeed = 0.4f * (boostMult);
                m_HillSpeedParticlesObject.SetActive(false);
            }
            else if (currentPlayerState == PlayerState.BoostHelicopter)
            {
                // The helicopter eases boostMult toward 8 and timeRunning toward 60, so the base
                // speed also climbs while boosted.
                boostMult = Mathf.Lerp(boostMult, helicopterSpeed, dTime * 0.3f);
                timeRunning = Mathf.Lerp(timeRunning, 60f, dTime * 0.3f);
                GameData.PlayerRunSpeed *= boostMult;
                m_HillSpeedParticlesObject.SetActive(false);

            }
            else
            {
                hillMult = 1;
                boostMult = Mathf.Lerp(boostMult, 1.0f, dTime * 1.0f);
                GameData.PlayerRunSpeed *= boostMult;
                m_HillSpeedParticlesObject.SetActive(false);
            }

            GameData.PlayerRunSpeed *= tutorialMult;

            if (!DebuggingCamera && currentPlayerState != PlayerState.Dead)
            {
                // The cell timer grows by step × time multiplier × speed, divided by 1.3 while
                // stumbling. The score adds 100 × step × speed × score multiplier, so one second
                // at speed 1 and multiplier 1 scores 100.
                GameData.PlayerTimer += (dTime * PlayerUpdateTimeMultiplier) * (m_Stumble > 0f ? GameData.PlayerRunSpeed / 1.3f : GameData.PlayerRunSpeed);
                float addedTimeBonus = 100f * dTime * GameData.PlayerRunSpeed * GameData.ScoreMultiplier;
                GameData.AddScoreToRun(addedTimeBonus);
            }
        }
        // Removing the right queue actions incase we are unable to play them cuz of the use of normal jump
        for (int i = m_ActionQueue.Count - 1; i >= 0; i--)
        {
            if (Time.time - m_ActionQueue[i].TimeOfArrival > 0.4f)
            {
                m_ActionQueue.RemoveAt(i);
            }
        }
    }

    float stumbleRot = 0f;
    /// <summary>
    /// Decays m_Stumble at 2 per second, times the time multiplier, so a full stumble lasts 0.5
    /// seconds at normal time. Meanwhile the main camera is jittered about y by a random amount
    /// bounded by ±3 × m_Stumble, eased by 15 × deltaTime.
    /// </summary>
    void UpdateStumble()
    {
        if (m_Stumble > 0f)
        {
            m_Stumble -= Time.deltaTime * PlayerUpdateTimeMultiplier * 2f;
            if (m_Stumble <= 0)
            {
                m_Stumble = 0f;
            }

            stumbleRot = Mathf.Lerp(stumbleRot, UnityEngine.Random.Range(m_Stumble * -3f, m_Stumble * 3f), Time.deltaTime * 15f) - stumbleRot;
            Camera.main.transform.Rotate(new Vector3(0, 1, 0), stumbleRot);
        }
    }

    /// <summary>
    /// When the cell timer reaches 1, the player moves to the neighbour in the cell's direction and
    /// distance grows by one tile. The timer restarts at exactly 0, so any overshoot past 1 is not
    /// carried over. A resurrection used on the finished cell is counted and closed here. If there
    /// is no neighbour, the player restarts at the first cell heading North; otherwise the cell is
    /// marked visited.
    /// </summary>
    private void UpdateDistance()
    {
        if (GameData.PlayerTimer >= 1f)
        {
            m_HasTurned = false;
            GameData.AddDistanceToRun(GameConstants.DistancePerTile);
            GameData.PlayerTimer = 0f;

            if (GameData.PlayerCurrentCell.RezUsedOnCell)
            {
                GameData.ResurrectionsThisRun++;
                OnUsedResurrection();
            }

            switch (GameData.PlayerCurrentCell.CellDirection)
            {
                case enCellDir.North:
                    GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourN;
                    break;
                case enCellDir.South:
                    GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourS;
                    break;
                case enCellDir.East:
                    GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourE;
                    break;
                case enCellDir.West:
                    GameData.PlayerCurrentCell = GameData.PlayerCurrentCell.NeighbourW;
                    break;
                default:
                    break;
            }
        }
        if (GameData.PlayerCurrentCell == null)
        {
            GameData.PlayerCurrentCell = granRunClass.m_cells[0];
            m_PlayerDirection = enCellDir.North;
        }
        else
        {
            GameData.PlayerCurrentCell.Visited = true;
        }
    }
    #endregion

    /// <summary>
    /// Coroutine that sets the glide duration to the glider level's length × glider power + base.
    /// It waits 0.1 seconds before showing the glider, then 0.2 more before the opening sound. Each
    /// wait also lasts while the current or next cell is a broken bridge. Pause freezes the clock,
    /// and leaving both Playing and Pause ends the coroutine.
    /// </summary>
    public IEnumerator OpenGlider()
    {
        gliderTimeRemaining = (PlayerData.GliderLengths[GameData.GliderLevel] * GameData.GliderPower) + GameData.BaseGlider;
        float timeToWait = 0f;
        // Wait delay
        timeToWait = 0.1f;
        float t = 0f;
        while (t < timeToWait || (GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge || GameData.PlayerCurrentCell.GetNextCell().CellType == enCellType.Broken_Bridge))
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        m_PlayerGliderObject.SetActive(true);

        // Wait delay
        timeToWait = 0.2f;
        t = 0f;
        while (t < timeToWait || (GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge || GameData.PlayerCurrentCell.GetNextCell().CellType == enCellType.Broken_Bridge))
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        GameAudioController.PlayGliderOpen();
    }

    /// <summary>
    /// Coroutine that counts the glide down, publishing the remaining time on each frame. It keeps
    /// gliding while over or before a broken bridge, so the remaining time can go negative.
    /// Afterwards a live player returns to Running, the glider and its UI are hidden, and the
    /// mission gets the planned duration. Three seconds later flight-tile spawning moves to its
    /// second flag and pending tiles are cleared. Fifteen seconds after that, the second flag is
    /// dropped and tiles are cleared again.
    /// </summary>
    public IEnumerator StopFlying()
    {
        float timeToWait = (PlayerData.GliderLengths[GameData.GliderLevel] * GameData.GliderPower) + GameData.BaseGlider;

        float t = 0f;
        gliderTimeRemaining = timeToWait - t;
        while (t < timeToWait || (GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge || GameData.PlayerCurrentCell.GetNextCell().CellType == enCellType.Broken_Bridge))
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            gliderTimeRemaining = timeToWait - t;
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        Mission.AddProgressToMissions(MissionType.SecondsInClouds, timeToWait);

        if (currentPlayerState != PlayerState.Dead)
        {
            currentPlayerState = PlayerState.Running;
            playerAnim.StopGlide();
            playerMovement.m_TargetTilt = 0f;
        }
        m_PlayerGliderObject.SetActive(false);
        NMenuManager.Manager.HideGliderMeter();
        NMenuManager.Manager.HideTapGlider();
        NMenuManager.Manager.HiderTiltGlider();
        PlayerData.BeenOnHill = true;
        PlayerData.Glided = true;
        GameAudioController.PlayGliderClose();

        timeToWait = 3f;
        t = 0f;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        //Stopping new tiles from spawning
        GameData.SpawnFlightTiles = false;
        GameData.SpawnFlightTiles2 = true;
        csGranRun.Instance.ClearUninitilized();
        timeToWait = 15f;
        t = 0f;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        GameData.SpawnFlightTiles2 = false;
        csGranRun.Instance.ClearUninitilized();
        yield break;
    }

    /// <summary>
    /// Re-enables springs after 0.5 unpaused seconds. If the game leaves Playing and Pause first,
    /// canSpring stays false until ResetGameValues.
    /// </summary>
    IEnumerator ResetSpring()
    {
        float timeToWait = 0.5f;

        float t = 0f;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        canSpring = true;
    }

    /// <summary>
    /// Zeroes height, jump state and camera height. It needs playerMovement and gameCamera to
    /// exist.
    /// </summary>
    void ResetPlayerHeight()
    {
        Position.y = 0f;
        playerMovement.m_PlayerJumpHeight = 0f;
        playerMovement.m_PlayerJumpVelocity = 0f;
        playerMovement.playerPosAtJump = Vector3.zero;
        gameCamera.SetToHeight(0);
        m_CameraSmoothFollow.height = 0f;
    }

    /// <summary>
    /// Handles touching down on rayTran. During the boost helicopter it does nothing, not even
    /// clearing air time. Otherwise the double jump is restored and, outside the death rocket, a
    /// queued jump fires at once and returns early. If no jump is queued, the surface decides:
    /// springs bounce, Grind starts grinding, Water kills with a swim animation and splashes at the
    /// hit point, and anything else plays a pending landing sound.
    /// </summary>
    public void OnJumpLanded(Transform rayTran, RaycastHit m_RaycastHit)
    {
        if ((currentPlayerState == PlayerState.BoostHelicopter || currentPlayerState == PlayerState.BoostHelicopterStart))
        {
            return;
        }
        canDoubleJump = true;
        if (currentPlayerState != PlayerState.Dead)
        {
            playerAnim.JumpLand();
        }
        if (currentPlayerState != PlayerState.DeathRocket)
        {
            for (int i = m_ActionQueue.Count - 1; i >= 0; i--)
            {
                if (m_ActionQueue[i].Type == QueueableAction.QueueableActionType.JUMP)
                {
                    m_ActionQueue.RemoveAt(i);
                    ApplyJumpForce(false,1f);
                    return;
                }
            }

            if (rayTran.tag == "Spring")
            {
                if (canSpring)
                {
                    Mission.AddProgressToMissions(MissionType.Spring, 1);
                    GameAudioController.PlaySpring();
                    ApplyJumpForce(false, 2.0f);

                    canSpring = false;
                    StartCoroutine(ResetSpring());
                }
            }
            else if (rayTran.tag == "Grind")
            {
                currentPlayerState = PlayerState.Grinding;
            }
            else if (rayTran.tag == "Water")
            {
                // Water kills instantly, bypassing helmet and rocket, unless the player is
                // invincible; the splash plays either way.
                deathAnim = AGObstacleDefinition.AnimationType.SWIM;
                m_PlayerShadow.gameObject.SetActive(false);
                if (!GameData.IsInvincible)
                {
                    KillPlayer(false, rayTran, true);
                }
                for (int i = 0; i < SplashParticles.Length; ++i)
                {
                    SplashParticles[i].transform.position = m_RaycastHit.point;
                    SplashParticles[i].Play();
                }
            }
            else if (currentPlayerState != PlayerState.Dead)
            {
                if (canJumpLand)
                {
                    GameAudioController.PlayLand(timeInAir);
                }
            }
            canJumpLand = false;
        }
        timeInAir = 0f;
    }

    /// <summary>
    /// Cached yaw for m_PlayerDirection, recomputed only when the direction changes.
    /// </summary>
    float yRotation = 0f;
    enCellDir newDirection = enCellDir.None;
    /// <summary>
    /// Places the player along the current cell. The offset from the cell's position runs from
    /// -19.995 at timer 0 to CellSpacing - 19.995 at timer 1, along the direction of travel, and z
    /// is held no lower than StartPosZ. y is zeroed before PlayerMovement runs, so whatever
    /// Position holds after that call is written to the transform. The camera, lean, side checks
    /// and shadow then follow, and halfpipe or glide adds a roll.
    /// </summary>
    private void UpdatePosition(float dTime)
    {
        if (m_PlayerDirection != newDirection)
        {
            if (m_PlayerDirection == enCellDir.North)
            {
                yRotation = 0f;
            }

            if (m_PlayerDirection == enCellDir.South)
            {
                yRotation = 180f;
            }

            if (m_PlayerDirection == enCellDir.East)
            {
                yRotation = 90f;
            }

            if (m_PlayerDirection == enCellDir.West)
            {
                yRotation = 270f;
            }
            newDirection = m_PlayerDirection;
        }

        Position = GameData.PlayerCurrentCell.CellPosition;
        float time = GameData.PlayerTimer * GameConstants.CellSpacing - 19.995f;
        switch (m_PlayerDirection)
        {
            case enCellDir.North:
                Position.z += time;
                break;
            case enCellDir.South:
                Position.z -= time;
                break;
            case enCellDir.East:
                Position.x += time;
                break;
            case enCellDir.West:
                Position.x -= time;
                break;
        }
        // Hardcoded to last z position on track
        if (Position.z < GameConstants.StartPosZ)
        {
            Position.z = GameConstants.StartPosZ;
        }

        Quaternion rotation = Quaternion.Euler(playerMovement.GetXRot(), yRotation, 0);

        Position.y = 0f;

        playerMovement.UpdatePlayerMovement(dTime, this, playerAnim, m_PlayerObject.animation);

        PlayerTransform.position = Position;
        PlayerTransform.rotation = rotation;
        // Only y and z are kept after the transform is written, so Position.x reads 0 afterwards.
        Position = new Vector3(0f, Position.y, Position.z);

        gameCamera.UpdatePosition(Position, rotation, IsOnGround(), playerMovement.m_PlayerSlide, dTime, currentPlayerState, m_CameraSmoothFollow, inPipe);

        UpdateLeanCamera(dTime);

        // Handling halfpipe rolling rotation of our player ;)
        if (currentPlayerState == PlayerState.Halfpipe || currentPlayerState == PlayerState.Flying)
        {
            rotation = Quaternion.Euler(playerMovement.GetXRot(), yRotation, currentPlayerState == PlayerState.Halfpipe ? playerMovement.bikeRot : playerMovement.gliderRot);
            PlayerTransform.rotation = rotation;
        }

        //Update Rocket & Helicopter for Boost
        if (GameData.IsSuperBoosting)
        {
            // The boost update may change currentPlayerState through the ref.
            boostHelicopter.OnUpdate(PlayerTransform.position, dTime, ref currentPlayerState, playerAnim);
        }
    }

    /// <summary>
    /// Eases the camera lean toward 0.9 × tilt at a rate of 8 per second, and shifts the camera
    /// target by 0.9 of that, so a settled tilt of 1.5 moves it 1.215. The side wall checks run
    /// here while checkSides is set.
    /// </summary>
    private void UpdateLeanCamera(float dTime)
    {
        lerpCameraX = Mathf.Lerp(lerpCameraX, playerMovement.m_tilt * 0.9f, 8.0f * dTime);
        gameCamera.Translate(Vector3.right * lerpCameraX * 0.9f);
        if (checkSides)
        {
            if (m_MovingLeft)
            {
                CheckLeft(m_PlayerObject.transform.position);
            }
            else
            {
                CheckRight(m_PlayerObject.transform.position);
            }
        }
        RaycastHit rayHit;
        // A ray from RAY_HEIGHT above the player finds the surface below. The shadow sits 0.01
        // above the hit, is aligned to its normal and grows with height: a hit 1.55 down, one unit
        // airborne, doubles its scale. Without a hit, the shadow drops to y 0 under the player.
        if (Physics.Raycast(PlayerTransform.position + new Vector3(0, RAY_HEIGHT, 0), Vector3.down, out rayHit, 100, m_ShadowCollisionMask))
        {
            PlayerShadowTransform.position = rayHit.point + new Vector3(0f, 0.01f, 0f);
            PlayerShadowTransform.localScale = shadowScale * (1f + (rayHit.distance - RAY_HEIGHT));
            PlayerShadowTransform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
        }
        else
        {
            PlayerShadowTransform.position = new Vector3(PlayerTransform.position.x, 0f, PlayerTransform.position.z);
        }
    }

    /// <summary>
    /// Checks the coin rings of the current, previous and next cells. A ring is collected whole
    /// when the player is within the ring check distances on x, z and y, and one coin particle is
    /// emitted.
    /// </summary>
    private void UpdateCoinRings(Vector3 playerPosition)
    {
        int newCoinCount = GameData.PlayerCurrentCell.m_CoinCircles.Count;

        if (newCoinCount > 0)
        {
            for (int i = 0; i < newCoinCount; ++i)
            {
                CoinCircleGenerator circle = GameData.PlayerCurrentCell.m_CoinCircles[i];
                if (circle != null && circle.active)
                {
                    if (Mathf.Abs(Mathf.Abs(playerPosition.x) - Mathf.Abs(circle.GetRingPos().x)) <= (GameConstants.RingCheckDistance))
                    {
                        if (Mathf.Abs(Mathf.Abs(playerPosition.z) - Mathf.Abs(circle.GetRingPos().z)) <= (GameConstants.RingCheckDistanceZ))
                        {
                            if (Mathf.Abs(Mathf.Abs(playerPosition.y) - Mathf.Abs(circle.GetRingPos().y)) <= (GameConstants.RingCheckDistanceY))
                            {
                                circle.CollectAllCoins(CoinManager);
                                CoinParticles.Emit(1);
                            }
                        }
                    }
                }
            }
        }

        if (GameData.PlayerCurrentCell.Previous != null)
        {
            newCoinCount = GameData.PlayerCurrentCell.Previous.m_CoinCircles.Count;
            if (newCoinCount > 0)
            {
                for (int i = 0; i < newCoinCount; ++i)
                {
                    CoinCircleGenerator circle = GameData.PlayerCurrentCell.Previous.m_CoinCircles[i];
                    if (circle != null && circle.active)
                    {
                        if (Mathf.Abs(Mathf.Abs(playerPosition.x) - Mathf.Abs(circle.GetRingPos().x)) <= (GameConstants.RingCheckDistance))
                        {
                            if (Mathf.Abs(Mathf.Abs(playerPosition.z) - Mathf.Abs(circle.GetRingPos().z)) <= (GameConstants.RingCheckDistanceZ))
                            {
                                if (Mathf.Abs(Mathf.Abs(playerPosition.y) - Mathf.Abs(circle.GetRingPos().y)) <= (GameConstants.RingCheckDistanceY))
                                {
                                    circle.CollectAllCoins(CoinManager);
                                    CoinParticles.Emit(1);
                                }
                            }
                        }
                    }
                }
            }
        }
        if (GameData.PlayerCurrentCell.GetNextCell() != null)
        {
            newCoinCount = GameData.PlayerCurrentCell.GetNextCell().m_CoinCircles.Count;
            if (newCoinCount > 0)
            {
                for (int i = 0; i < newCoinCount; ++i)
                {
                    CoinCircleGenerator circle = GameData.PlayerCurrentCell.GetNextCell().m_CoinCircles[i];
                    if (circle != null && circle.active)
                    {
                        if (Mathf.Abs(Mathf.Abs(playerPosition.x) - Mathf.Abs(circle.GetRingPos().x)) <= (GameConstants.RingCheckDistance))
                        {
                            if (Mathf.Abs(Mathf.Abs(playerPosition.z) - Mathf.Abs(circle.GetRingPos().z)) <= (GameConstants.RingCheckDistanceZ))
                            {
                                if (Mathf.Abs(Mathf.Abs(playerPosition.y) - Mathf.Abs(circle.GetRingPos().y)) <= (GameConstants.RingCheckDistanceY))
                                {
                                    circle.CollectAllCoins(CoinManager);
                                    CoinParticles.Emit(1);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks loose coins in the previous, current and next cells, so coins near a cell boundary
    /// are caught from either side.
    /// </summary>
    private void UpdateCoins(Vector3 playerPosition)
    {
        CheckCoins(playerPosition, GameData.PlayerCurrentCell.Previous);
        CheckCoins(playerPosition, GameData.PlayerCurrentCell);
        CheckCoins(playerPosition, GameData.PlayerCurrentCell.GetNextCell());
    }

    /// <summary>
    /// Collects coins inside a box of CoinPickupDistance on x and z and CoinPickupDistanceY on y. A
    /// grounded player who is above the coin misses it. Each pickup adds its value and 10 × the
    /// score multiplier, removes the coin from the cell and returns it to the manager. While a
    /// magnet is active, coins within MagnetDistance on every axis move toward the player at 20
    /// units per second. The coin sound plays once per call, with the curve variant if any
    /// collected coin came from a curve.
    /// </summary>
    public void CheckCoins(Vector3 playerPosition, stCell cell )
    {
        bool madeCoinSound = false;
        bool fromCurve = false;
        if (cell != null)
        {
            m_CoinCount = cell.m_Coins.Count;
            if (m_CoinCount > 0)
            {
                // Reverse for loop as need to delete coins
                for (int i = m_CoinCount - 1; i >= 0; i--)
                {
                    Coin checkCoin = cell.m_Coins[i];
                    if (checkCoin.IsActive)
                    {
                        if (Mathf.Abs(playerPosition.x - checkCoin.Position.x) <= (GameConstants.CoinPickupDistance * (GameData.MagnetTimeRemaining > 0 ? 1f : 1f)))
                        {
                            if (Mathf.Abs(playerPosition.z - checkCoin.Position.z) <= (GameConstants.CoinPickupDistance * (GameData.MagnetTimeRemaining > 0 ? 1f : 1f)))
                            {
                                    if (Mathf.Abs(playerPosition.y - checkCoin.Position.y) <= (GameConstants.CoinPickupDistanceY))
                                    {
                                        if (!IsOnGround() || (playerPosition.y <= checkCoin.Position.y))
                                        {

                                            GameData.AddCoinsToRun(checkCoin.MonetaryValue);
                                            if (currentPlayerState == PlayerState.Flying)
                                            {
                                                Mission.AddProgressToMissions(MissionType.CollectCoinsWithGlider, checkCoin.MonetaryValue);
                                            }
                                            NMenuManager.Manager.UpdateCoinDisplay();
                                            GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
                                            GameData.AddScoreToRun(10 * GameData.ScoreMultiplier);

                                            cell.m_Coins.RemoveAt(i);
                                            madeCoinSound = true;
                                            m_CoinParticlesTransform.position = checkCoin.Position;
                                            CoinManager.DestroyCoin(checkCoin, CoinDestroyReason.PLAYER_PICKUP);
                                            if (checkCoin.FromCurve)
                                            {
                                                fromCurve = true;
                                            }

                                            CoinParticles.Emit(1);
                                        }
                                    }
                            }
                        }
                        if (Mathf.Abs(playerPosition.x - checkCoin.Position.x) <= (GameConstants.MagnetDistance * (GameData.MagnetTimeRemaining > 0 ? 1 : 0)))
                        {
                            if (Mathf.Abs(playerPosition.z - checkCoin.Position.z) <= (GameConstants.MagnetDistance * (GameData.MagnetTimeRemaining > 0 ? 1 : 0)))
                            {
                                if (Mathf.Abs(playerPosition.y - checkCoin.Position.y) <= (GameConstants.MagnetDistance * (GameData.MagnetTimeRemaining > 0 ? 1 : 0)))
                                {
                                    checkCoin.transform.position = checkCoin.transform.position + Vector3.Normalize(playerPosition - checkCoin.Position) * 20f * Time.deltaTime;
                                    checkCoin.Position = checkCoin.transform.position;
                                    checkCoin.Magnetised = true;
                                }
                            }
                        }
                    }
                }

                if (madeCoinSound)
                {
                    GameAudioController.PlayCoin(fromCurve);
                }
            }
        }
    }

    #region Pipes
    /// <summary>
    /// Clears inPipe when the point 0.1 ahead lies outside the pipe collider's bounds, or when no
    /// collider is known.
    /// </summary>
    private void CheckInPipe(Vector3 playerPos)
    {
        playerPos += Vector3.forward * 0.1f;
        if (pipeCollider == null || !pipeCollider.bounds.Contains(playerPos))
        {
            inPipe = false;
        }
    }
    #endregion

    #region Death, DeathMenu
    /// <summary>
    /// Resolves a crash; walls always kill instantly. With an active helmet, or during the death
    /// rocket, a normal crash is absorbed: in the rocket nothing happens, and with a helmet the
    /// cell's obstacles are removed, the helmet is lost and the player stumbles. Otherwise the
    /// distance for the partial cell is credited; a timer of 0.5 adds half a tile, truncated. A
    /// forced death resets and saves without a menu. Otherwise a death rocket launches if
    /// available, or the death animation plays.
    /// </summary>
    public void KillPlayer(bool forceDeath, Transform hitObject , bool instantKill = false)
    {
        CheckWhichCharacterUsed();
        CheckCheetah();
        #region instant kill
        if (hitObject != null && hitObject.tag == "Wall")
        {
            instantKill = true;
        }
        #endregion instant kill

        Achievements.AddProgressToAchievements(AchievementType.Crash, 1);

        if ((helmetController != null && helmetController.IsActive()) || currentPlayerState == PlayerState.DeathRocket)
        {
            if(!forceDeath && !instantKill)
            {
                playerMovement.m_PlayerSlide = 0f;
                if (currentPlayerState != PlayerState.DeathRocket)
                {
                    GameData.PlayerCurrentCell.RemoveObstacles();
                    SmokeParticles.Play();
                    if (PlayerData.CompletedTutorial == true)
                    {
                        // Tiles are rebuilt only after the tutorial, so tutorial tiles are kept.
                        csGranRun.Instance.DestroyAndCreate();
                    }
                    if ((helmetController != null && helmetController.IsActive()))
                    {
                        HideHoverboard();
                        helmetController.HideHelmet();
                        Stumble(true, false);
                        GameAudioController.PlayHelmetLost();
                    }
                    else
                    {
                        Stumble(true);
                    }
                }
                return;
            }
        }
        
        #region Distance
        GameData.AddDistanceToRun((int)((GameData.PlayerTimer) * GameConstants.DistancePerTile));

        #endregion
        if (forceDeath)
        {
            Mission.ResetOneRunMissions();
            Achievements.ResetOneRunAchievements();
            ResetPlayerData();
            SaveToPrefs();
            DailyTaskManager.Manager.Save();
            CleanupPlayerObjects();
        }
        else if (!instantKill && playerMovement.CheckDeathRocket(ref currentPlayerState, playerAnim))
        {
            // The rocket clears this cell's obstacles and rebuilds tiles, the same as a helmet
            // save.
            StartCoroutine(StartRocketUp());
            GameData.PlayerCurrentCell.RemoveObstacles();
            SmokeParticles.Play();
            csGranRun.Instance.DestroyAndCreate();
        }
        else
        {
            // An instant kill skips the rocket, so a pending death rocket is returned to the stock
            // count and to PlayerData.
            if (instantKill && GameData.ShouldDeathRocket)
            {
                GameData.ShouldDeathRocket = false;
                GameData.DeathRocketQuantity++;
                PlayerData.DeathRocket = GameData.DeathRocketQuantity;
            }
            StartCoroutine(PlayDeathAnimation());
        }
    }

    /// <summary>
    /// Starts a full-strength stumble and restarts the camera jitter. The helmet-loss path skips
    /// the animation.
    /// </summary>
    void Stumble(bool leftOrRight, bool playAnim = true)
    {
        stumbleRot = 0f;
        if(playAnim)
            playerAnim.Stumble(leftOrRight);
        m_Stumble = 1f;
    }

    /// <summary>
    /// Copies the run's consumable counts into PlayerData.
    /// </summary>
    public void SaveToPrefs()
    {
        PlayerData.SuperBoost = GameData.SuperBoostQuantity;
        PlayerData.Helmet = GameData.HelmetQuantity;
        PlayerData.DeathRocket = GameData.DeathRocketQuantity;
    }

    /// <summary>
    /// Marks the player dead, plays the chosen death animation and stops obstacles. After 1.6
    /// unpaused seconds it revives the player if resurrection was activated meanwhile, opens the
    /// resurrection prompt when gems are in use, or otherwise shows the death menu.
    /// </summary>
    IEnumerator PlayDeathAnimation()
    {
        m_PlayerShadow.gameObject.SetActive(false);
        currentPlayerState = PlayerState.Dead;
        playerAnim.PlayDeathAnim(deathAnim);
        granRunClass.StopObstacleMovement();
        float timeToWait = 1.6f;
        float t = 0.0f;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        // Check if u pressed the resurrection btn in death animation
        if (GameData.IsResurrectionActive || GameData.IsSuperResurrectionActive)
        {
            // The cell is marked so that UpdateDistance counts and closes this resurrection when
            // the cell is left.
            GameData.PlayerCurrentCell.RezUsedOnCell = true;
            OnMenuResurrect();
            yield break;
        }
        if (GameConstants.UsingGems())
        {
            OpenResurrectionPrompt();
        }
        else
        {
            SendToDeathMenu();
        }
        yield break;
    }

    /// <summary>
    /// Launch phase of the death rocket. It shows the tilt hint, sets rocketSpeed to 4 and holds
    /// for 1.25 unpaused seconds. It then sets moveRocket, starts EndRocket, detaches the board and
    /// gives an upward velocity of 10.
    /// </summary>
    IEnumerator StartRocketUp()
    {
        NMenuManager.Manager.ShowDeathRocketTilt();
        moveRocket = false;
        rocketSpeed = 4;
        GameAudioController.PlayDeathRocketStart();
        float timeToWait = 1.25f;
        float t = 0f;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        moveRocket = true;
        StartCoroutine(EndRocket());
        m_PlayerHoverBoard.transform.parent = null;

        playerMovement.m_PlayerJumpVelocity = 10f;
    }

    /// <summary>
    /// Flight and landing phases. After 10 seconds of flight, rocketSpeed drops to 0.1 and the
    /// rocket ends, then comes a 0.05 second pause and a fall at -5.4. Two seconds later the player
    /// is Dead and gains a bonus of 10% of the run score. After a further 1.6 seconds, the same
    /// revive, prompt or menu choice as in PlayDeathAnimation is made. Every wait stops if the game
    /// leaves Playing and Pause.
    /// </summary>
    IEnumerator EndRocket()
    {
        float timeToWait = 10f;
        timeInDeathRocket = 0.0f;
        while (timeInDeathRocket < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                timeInDeathRocket += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        rocketSpeed = 0.1f;
        playerMovement.EndDeathRocket(ref currentPlayerState, playerAnim);

        timeToWait = 0.05f;
        timeInDeathRocket = 0.0f;
        while (timeInDeathRocket < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                timeInDeathRocket += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        NMenuManager.Manager.HideDeathRocketTilt();
        playerMovement.m_PlayerJumpVelocity = -5.3999996f;

        timeToWait = 2.0f;
        timeInDeathRocket = 0.0f;
        while (timeInDeathRocket < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                timeInDeathRocket += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        currentPlayerState = PlayerState.Dead;

        GameData.AddScoreToRun(GameData.ScoreThisRun*0.1f);

        timeToWait = 1.6f;
        timeInDeathRocket = 0.0f;
        GameAudioController.PlayDeathRocketLand();
        while (timeInDeathRocket < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                timeInDeathRocket += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        // Check if u pressed the resurrection btn in death animation
        if (GameData.IsResurrectionActive || GameData.IsSuperResurrectionActive)
        {
            GameData.PlayerCurrentCell.RezUsedOnCell = true;
            OnMenuResurrect();
            yield break;
        }

        // Resurrect now ON
        if (GameConstants.UsingGems())
        {
            OpenResurrectionPrompt();
        }
        else
        {
            SendToDeathMenu();
        }
        yield break;
    }

    /// <summary>
    /// Clears run speed, powerup timers, movement and resurrection state, and returns to Running.
    /// Score, coins and distance are left alone, so SendToDeathMenu can still read them.
    /// </summary>
    public void ResetPlayerData()
    {
        GameData.MysteryBoxChance = 0;
        GameData.ShouldDeathRocket = false;
        GameData.HelicopterMod = 1f;
        timeRunning = 0f;
        GameData.PlayerRunSpeed = GameConstants.MinSpeed;
        GameData.PlayerSpawnSpeed = GameConstants.MinSpeed;
        GameData.IsResurrectionActive = false;
        GameData.IsSuperResurrectionActive = false;
        GameData.MagnetTimeRemaining = 0f;
        GameData.CoinMultiplierTimeRemaining = 0f;
        GameData.ScoreMultiplierTimeRemaining = 0f;
        GameData.IsSuperBoosting = false;
        GameData.ChavTilesRemaining = 0;
        GameData.ChavTimeUntilAvailable = 10f;
        playerMovement.m_tilt = 0f;
        playerMovement.m_PlayerJumpHeight = 0f;
        playerMovement.m_PlayerJumpVelocity = 0f;
        m_Stumble = 0f;
        playerMovement.m_PlayerSlide = 0f;
        GameData.BoughtResurrectionsThisRun = 0;
        m_IsInResurrectionMenu = false;
        currentPlayerState = PlayerState.Running;
        GameData.TileForceSpawnList.Clear();
    }

    /// <summary>
    /// Ends a run. It counts the run, logging every fifth one to analytics, resets missions and run
    /// data, cleans up the player objects and saves. It then shows one menu: mission complete
    /// first, else high score, else the plain death menu, each told whether a reward card follows.
    /// SavePlayerData must run before that choice because it sets HitHighscore.
    /// </summary>
    public void SendToDeathMenu()
    {
        GameData.SavedNumberOfRuns++;
        PlayerData.SavedNumberOfRuns = GameData.SavedNumberOfRuns;
        if (GameData.SavedNumberOfRuns % 5 == 0)
        {
            GoogleAnalytics.Instance.LogEvent("Run", "Complete", string.Empty + GameData.SavedNumberOfRuns, 1);
        }
        Achievements.AddExactProgressToAchievements(AchievementType.CollectExactCoins, GameData.CoinsCollectedOnRun);
        granRunClass.StopObstacleSounds();
        Mission.ResetOneRunMissions();
        Achievements.ResetOneRunAchievements();
        ResetPlayerData();
        GameData.GameState = GameState.Death;
        currentPlayerState = PlayerState.Dead;
       
        CleanupPlayerObjects();

        SavePlayerData();

        PlayerData.SaveAll();

        #region PlayGames
        Mission.AddProgressToMissions(MissionType.PlayGame, 1);
        #endregion
        bool madeCoinSound = false;
        bool jumpDeath = true;

        if (GameData.ScoreThisRun > GameData.BestScoreWeekly)                //Force updated Weekly highscore every time we played and die
        {
            GameData.BestScoreWeekly = (int)GameData.ScoreThisRun;
        }

        #region Show menu
        if (Mission.CompletedAMission)
        {
            Mission.CompletedAMission = false;
            NMenuManager.Manager.DisplayMissionCompleteMenu(GameData.GotMysteryBoxThisRun ||GameData.UnlockedSanta);
        }
        else if (GameData.HitHighscore)
        {
            NMenuManager.Manager.DisplayMenuHighScore(GameData.GotMysteryBoxThisRun ||GameData.UnlockedSanta);
        }
        else
        {
            NMenuManager.Manager.OnDeathMenuShow(GameData.GotMysteryBoxThisRun || GameData.UnlockedSanta);
        }
        // The mystery card follows the chosen menu, and the flag is cleared so it shows once per
        // box.
        if (GameData.GotMysteryBoxThisRun)
        {
            GameData.GotMysteryBoxThisRun = false;
            NMenuManager.Manager.DisplayMenuMysteryCard(GameData.UnlockedSanta);
        }
        else if(PlayerData.AskedToRate != 1 &&  Time.time > 300 && !jumpDeath)
        {
            PlayerData.AskedToRate = 1;					
        }
        #endregion

        if (GameData.UnlockedSanta)
        {
            NMenuManager.Manager.DisplayMenuCardCharacterUnlock(Tokens.TokenType.SANTA);
        }
    }

    /// <summary>
    /// Starts the revive sequence in WaitForResurrection.
    /// </summary>
    public void OnMenuResurrect()
    {
        StartCoroutine(WaitForResurrection());
    }

    /// <summary>
    /// Fades to white for 0.5 unpaused seconds and turns off boost and flight-tile spawning. It
    /// then restores the shadow, leaves the resurrection menu, revives the player in Running and
    /// builds the resurrection cells.
    /// </summary>
    IEnumerator WaitForResurrection()
    {
        NMenuManager.Manager.OpenResurrectionWhiteBack();
        float timeToWait = 0.5f;
        float t = 0.0f;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        #region Stopping boost spawns
        GameData.SpawnBoostTiles = false;
        GameData.SpawnFlightTiles = false;
        GameData.SpawnFlightTiles2 = false;
        #endregion

        m_PlayerShadow.gameObject.SetActive(true);
        NMenuManager.Manager.CloseResurrectionWhiteBack();
        m_IsInResurrectionMenu = false;
        currentPlayerState = PlayerState.Running;
        ActivatePaidResurrection();
        granRunClass.CreateResurrectionCells();
    }

    /// <summary>
    /// Freezes UpdatePlayer through m_IsInResurrectionMenu and opens the menu. WaitForResurrection
    /// or ResetPlayerData clears the flag.
    /// </summary>
    public void OpenResurrectionPrompt()
    {
        m_IsInResurrectionMenu = true;
        NMenuManager.Manager.OpenResurrectionMenu();
    }

    /// <summary>
    /// Adds the run's coins and distance to the lifetime totals, updates the records and the
    /// spendable coin count, and saves consumables, missions and achievements. A new best score
    /// sets HitHighscore.
    /// </summary>
    public void SavePlayerData()
    {
        PlayerData.TotalDistance += GameData.DistanceThisRun;
        PlayerData.TotalCoins += GameData.CoinsCollectedOnRun;

        if (PlayerData.MostCoins < GameData.CoinsCollectedOnRun)
        {
            PlayerData.MostCoins = GameData.CoinsCollectedOnRun;
        }

        if (PlayerData.FurthestDistance < GameData.DistanceThisRun)
        {
            PlayerData.FurthestDistance = GameData.DistanceThisRun;
        }

        PlayerData.Coins += GameData.CoinsCollectedOnRun;
        GameData.CoinsToSpend = PlayerData.Coins;
        DailyTaskManager.Manager.Save();
        PlayerData.SuperBoost = GameData.SuperBoostQuantity;
        PlayerData.Helmet = GameData.HelmetQuantity;
        PlayerData.DeathRocket = GameData.DeathRocketQuantity;
        Mission.SaveAll();
        Achievements.SaveAll();

        if (PlayerData.BestScore < GameData.ScoreThisRun)
        {
            PlayerData.BestScore = GameData.ScoreThisRun;
            GameData.BestScore = (int)GameData.ScoreThisRun;
            GameData.HitHighscore = true;
        }
    }
    #endregion

    /// <summary>
    /// Returns the shadow, model, board and glider to the pool and nulls their references, so a
    /// repeated call skips them.
    /// </summary>
    private void CleanupPlayerObjects()
    {
        if (m_PlayerShadow != null)
        {
            PoolingManager.Recycle(m_PlayerShadow);
            m_PlayerShadow = null;
            PlayerShadowTransform = null;
        }

        gameCamera.Cleanup();

        if (m_PlayerObject != null)
        {
            PoolingManager.Recycle(m_PlayerObject);
            m_PlayerObject = null;
        }

        if (m_PlayerHoverBoard != null)
        {
            PoolingManager.Recycle(m_PlayerHoverBoard);
            m_PlayerHoverBoard = null;
        }

        if (m_PlayerGliderObject != null)
        {
            PoolingManager.Recycle(m_PlayerGliderObject);
            m_PlayerGliderObject = null;
        }

        jetpackController.Cleanup();
    }

    /// <summary>
    /// Re-derives the movement state on each frame from the current cell. A state other than Dead,
    /// Flying, the boost states, DeathRocket and Grinding is first reset to Running. It then
    /// becomes OnHill on Hill_Down or Mega_Ramp_Start cells, MegaRamp on Mega_Ramp cells, or
    /// Halfpipe on half-pipe cells. Entering a hill also recentres the lane.
    /// </summary>
    private void CheckState()
    {
        if (currentPlayerState != PlayerState.Dead)
        {
            if (currentPlayerState != PlayerState.Flying 
                && currentPlayerState != PlayerState.DeathRocket 
                && currentPlayerState != PlayerState.BoostHelicopter 
                && currentPlayerState != PlayerState.BoostHelicopterStart
                && currentPlayerState != PlayerState.Grinding)
            {
                currentPlayerState = PlayerState.Running;

                // Resetting particle here in case did not get cancelled somewhere else.
                if (GameData.PlayerCurrentCell.CellType == enCellType.Hill_Down || GameData.PlayerCurrentCell.CellType == enCellType.Mega_Ramp_Start)
                {
                    GameData.CanUpdateGlider = true;

                    if (GameData.PlayerCurrentCell.CellType != enCellType.Mega_Ramp_Start)
                    {
                        NMenuManager.Manager.ShowGliderDisplay();
                        NMenuManager.Manager.ShowTapGlider();
                    }
                    else
                    {
                        SetupHoverboardHolder();
                    }
                    currentPlayerState = PlayerState.OnHill;
                    // Recentring plays the lane animation toward the centre: a positive target
                    // tilt is right of centre, so the left-change animation plays.
                    if (playerMovement.m_TargetTilt > 0)
                    {
                        playerAnim.ChangeLane(true, IsOnGround());
                    }
                    else if (playerMovement.m_TargetTilt < 0)
                    {
                        playerAnim.ChangeLane(false, IsOnGround());
                    }
                    playerMovement.m_TargetTilt = 0f;
                }
                else if (GameData.PlayerCurrentCell.CellType == enCellType.Mega_Ramp)
                {
                    currentPlayerState = PlayerState.MegaRamp;
                }
                else if (currentPlayerState != PlayerState.Flying && currentPlayerState != PlayerState.BoostHelicopter && currentPlayerState != PlayerState.BoostHelicopterStart)
                {
                    if (GameData.PlayerCurrentCell.CellType == enCellType.Half_Pipe || GameData.PlayerCurrentCell.CellType == enCellType.Half_Pipe_End)
                    {
                        currentPlayerState = PlayerState.Halfpipe;
                    }
                }
            }
            else if (currentPlayerState == PlayerState.Grinding)
            {
                CheckGrindCurve(0f); 
            }
            else if (currentPlayerState == PlayerState.Flying)
            {
                NMenuManager.Manager.ShowTiltGlider();
                NMenuManager.Manager.HideTapGlider();
                NMenuManager.Manager.ShowGliderDisplay();

                // While flying, coin rings start once the glide stops rising.
                if (playerMovement.m_PlayerJumpVelocity <= 0)
                {
                    CreateCoinRings(false);
                }
            }
            else if (currentPlayerState == PlayerState.BoostHelicopter || currentPlayerState == PlayerState.BoostHelicopterStart)
            {
                if (playerMovement.m_TargetTilt > 0)
                {
                    playerAnim.ChangeLane(true, IsOnGround());
                }
                else if (playerMovement.m_TargetTilt < 0)
                {
                    playerAnim.ChangeLane(false, IsOnGround());
                }
                playerMovement.m_TargetTilt = 0f;
            }
        }
        
        // During the rocket ride, outside the end animation and after 2 seconds of the flight
        // phase, coin rings spawn ahead.
        if (currentPlayerState == PlayerState.DeathRocket && playerAnim.m_playerAnimationState == PlayerAnimation.AnimationState.RIDE_DEATH_ROCKET && !m_PlayerObject.animation.IsPlaying("DeathRocket_End") && timeInDeathRocket >= 2f)
        {
            CreateCoinRings(true);
        }
    }

    private float timeSinceLastCoin = 0f;

    /// <summary>
    /// Spawns a coin ring every 0.65 seconds of accumulated frame time. It goes at a random x
    /// within ±1.875, 0.4 above the player when gliding or level with them in the rocket, and 35 or
    /// 45 units ahead in z. It is added to the current cell, or to the north neighbour once the
    /// cell is half done.
    /// </summary>
    private void CreateCoinRings(bool fromDeathRocket)
    {
        timeSinceLastCoin += Time.deltaTime;
        if (timeSinceLastCoin > 0.65f)
        {
            timeSinceLastCoin = 0f;
            if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.TileDefinition != null)
            {
                CoinCircleGenerator circle = new CoinCircleGenerator();
                float spreadModifier = 1f;
                Vector3 pos = new Vector3(UnityEngine.Random.Range(-1.875f * spreadModifier, 1.875f * spreadModifier), GameData.PlayerPosition.y + (fromDeathRocket ? 0f : 0.4f), 25f + GameData.PlayerPosition.z + (fromDeathRocket ? 20 : 10));
                stCell cellToAdd = GameData.PlayerCurrentCell;
                if (GameData.PlayerTimer >= 0.5f)
                {
                    cellToAdd = GameData.PlayerCurrentCell.NeighbourN;
                }
                circle.OnStart(cellToAdd, CoinManager, 7, pos);
                if (cellToAdd.m_CoinCircles != null)
                {
                    cellToAdd.m_CoinCircles.Add(circle);
                }
            }
        }
    }

    /// <summary>
    /// Returns velocity squared over 14.76, which is twice the 7.38 gravity magnitude that
    /// ApplyJumpForce passes. For 3.84 this gives 14.7456 / 14.76 ≈ 1.0.
    /// </summary>
    public float WorkOutMaxJumpHeight(float velocity, float gravity)
    {
        // (0^2 - velocity^2) / (2 * gravity);
        return (float)(Math.Pow(velocity, 2) / 14.76f);
    }

    /// <summary>
    /// Casts down from a point 1 unit up and 1 unit ahead in z, for up to 4 units, on the default
    /// raycast layers. It returns true only if the first hit is tagged Grind.
    /// </summary>
    public bool CheckFutureGrind()
    {
        Vector3 futurePos = new Vector3(PlayerTransform.position.x, PlayerTransform.position.y + 1, PlayerTransform.position.z+1);
        RaycastHit hit;
        if (Physics.Raycast(futurePos, Vector3.down, out hit, 4f))
        {
            if (hit.transform.tag == "Grind")
            {
                return true;
            }
        }
        return false;
    }

    private void CheckWhichCharacterUsed()
    {
    }

    private void CheckCheetah()
    {
    }
}
