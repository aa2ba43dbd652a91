/*
 * Runs an endless track for the player: it builds a chain of cells ahead of them, gives each cell
 * a model, coins, obstacles and powerups from pooled prefabs, and releases the cells left behind.
 * Start loads tile, segment and mission data and warms the pool by creating and at once recycling
 * many obstacle and powerup instances. It then builds the first cells through CreateCells. Each
 * frame, Update ticks the segment manager and, while playing, advances the coins, player and
 * cells, then calls CreateNewCellsIfNeeded. That method refills GameData.TileSpawnList, trims
 * cells behind the player and appends new ones through CreateNextCell. State is shared through the
 * static GameData and the Instance singleton set in Awake.
 */
using UnityEngine;
using System.Collections;
using System;
using Object=UnityEngine.Object;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Scene component that owns the live cell list and the prefab references every cell is built from.
/// Other code reaches it through the static Instance property.
/// </summary>
public class csGranRun : MonoBehaviour
{
    #region Custom Structures
    
    /// <summary>
    /// Theme data set in the inspector. Only its skybox material is read, and CreateCells applies
    /// it each time it runs.
    /// </summary>
    [System.Serializable]
    public class GranRunThemePack
    {
        public Material SkyboxMaterial;
    }
    
    /// <summary>
    /// Powerup prefab slots. GetPowerupGameObject maps each PowerUpType to one of these fields, and
    /// an empty slot yields null, which every caller checks before creating anything.
    /// </summary>
    [System.Serializable]
    public class Powerups
    {
        public GameObject MagnetPrefab;
        public GameObject ScoreMultiplierPrefab;
        public GameObject MonthlyCollectable;
        public GameObject MysteryBox;
        public GameObject DoubleJump;
        public GameObject ChristmasPresent;
    }

    /// <summary>
    /// Obstacle prefab slots set in the inspector. CreateMeshForObstacleType maps each
    /// AGObstacleType to one field, except the bus types, whose four colour variants are picked at
    /// random by GetRandomBus.
    /// </summary>
    [System.Serializable]
    public class GranRunObstacles
    {
        public GameObject SceneryBus;
        public GameObject SceneryBusMini;
        public GameObject SceneryBusBendy;
        public GameObject SceneryBusBendyDouble;
        public GameObject SceneryBusBendyTriple;
        public GameObject SceneryBusBendyQuad;
        public GameObject SceneryBusBendyFive;
        public GameObject SceneryBusBlue;
        public GameObject SceneryBusBendyBlue;
        public GameObject SceneryBusBendyDoubleBlue;
        public GameObject SceneryBusBendyTripleBlue;
        public GameObject SceneryBusBendyQuadBlue;
        public GameObject SceneryBusBendyFiveBlue;
        public GameObject SceneryBusRed;
        public GameObject SceneryBusBendyRed;
        public GameObject SceneryBusBendyDoubleRed;
        public GameObject SceneryBusBendyTripleRed;
        public GameObject SceneryBusBendyQuadRed;
        public GameObject SceneryBusBendyFiveRed;
        public GameObject SceneryBusYellow;
        public GameObject SceneryBusBendyYellow;
        public GameObject SceneryBusBendyDoubleYellow;
        public GameObject SceneryBusBendyTripleYellow;
        public GameObject SceneryBusBendyQuadYellow;
        public GameObject SceneryBusBendyFiveYellow;
        public GameObject ScenerySafeBus;
        public GameObject ScenerySafeBusBlue;
        public GameObject ScenerySafeBusRed;
        public GameObject ScenerySafeBusYellow;
        public GameObject SceneryBollard;
        public GameObject SceneryPipe;
        public GameObject SceneryPipeLong;
        public GameObject SceneryPipeChock;
        public GameObject SceneryRamp;
        public GameObject SceneryRamp2;
        public GameObject SceneryRoadSign;
        public GameObject SceneryTaxi;
        public GameObject SceneryTrafficCalmingMid;
        public GameObject SceneryTrafficCalmingSide;
        public GameObject SceneryTrafficCalmingSideMirror;
        public GameObject SceneryFence;
        public GameObject SceneryFenceDuck;
        public GameObject SceneryFenceJump;
        public GameObject SpringPlatform;
        public GameObject GrindSection;
        public GameObject GrindSectionUp;
        public GameObject GrindSectionDown;
        public GameObject GrindSectionHigh;
        public GameObject GrindSectionLeftToRight;
        public GameObject GrindSectionRightToLeft;
        public GameObject GrindSectionLeftToRightHigh;
        public GameObject GrindSectionRightToLeftHigh;
        public GameObject ArrowDuck;
        public GameObject GrindSectionLeftToRightKerb;
        public GameObject GrindSectionRightToLeftKerb;
        public GameObject GrindSectionDownKerb;
        public GameObject GrindSectionHighKerb;
        public GameObject GrindSectionKerb;
        public GameObject GrindSectionUpKerb;
        public GameObject SceneryAmericanFootballer;
        public GameObject SceneryBanana;
        public GameObject SceneryBurger;
        public GameObject SceneryCoffeDead;
        public GameObject SceneryCoffeeWaving;
        public GameObject SceneryRoadWorks;
        public GameObject SceneryTrex;
        public GameObject SceneryFatMan;
    }

    /// <summary>
    /// Camera poses for menu screens, held as CutsceneCameraTransform values of the kind
    /// ApplyCameraTransform and ApplyInstantCameraTransform accept.
    /// </summary>
    [System.Serializable]
    public class MenuCameraTransforms
    {
        public CutsceneCameraTransform MainMenu;
        public CutsceneCameraTransform Store;
        public CutsceneCameraTransform MoreCoins;
        public CutsceneCameraTransform Options;
        public CutsceneCameraTransform Costumes;
        public CutsceneCameraTransform Missions;
        public CutsceneCameraTransform Achievements;
    }

    #endregion
    /// <summary>
    /// Minimum index the player's cell must reach in m_cells before the cells behind it are
    /// released. With 1, as soon as the player's cell moves to index 1, the cell at index 0 is
    /// recycled on the next qualifying update.
    /// </summary>
    private const int CELL_POS_BEFORE_REMOVE = 1;//this is how many cell pos before current your supposed to be when we get rid of them. 
                                                //Keeping it low as cells are long now
    #region Variables

    #region Inspector Properties

    private float timeSincePowerupSpawned = 0;
    
    #region Gran Run Generation Properties

    /// <summary>
    /// Live cells in track order, from oldest at index 0 to newest at the end. CreateNextCell
    /// appends to the end, and the trimming in CreateNewCellsIfNeeded removes from the front, so
    /// the player's cell normally sits near the start.
    /// </summary>
    public List<stCell> m_cells = new List<stCell>();
    /// <summary>
    /// Candidate types for a powerup slot of type Random. GetRandomPowerupIndexFromArray picks one
    /// of these three with equal chance.
    /// </summary>
    private PowerUpType[] randomPowerupsForSpawn = new PowerUpType[] { PowerUpType.Magnet, PowerUpType.ScoreMultiplier, PowerUpType.DoubleJump};
    //gameobjects to be created on loading
    public GameObject m_StartTile;
    /// <summary>
    /// Its SkyboxMaterial becomes RenderSettings.skybox whenever CreateCells runs, whatever
    /// GameData.CurrentTheme is.
    /// </summary>
    public GranRunThemePack HollywoodPack;
    public Powerups PowerupPrefabs;
    public GranRunObstacles Obstacles;

    #endregion

    #endregion

    #region Private Properties

    /// <summary>
    /// The CSharp Singleton.
    /// </summary>
    private static csGranRun _Instance;

    #endregion

    #region Public Properties
    /// <summary>
    /// Player logic driven from Update. Its currentPlayerState also steers cell generation:
    /// DeathRocket forces plain straight tiles and stops the hill drop, and Flying switches run
    /// cells to glider tiles.
    /// </summary>
    public GamePlayer m_GamePlayer;
    /// <summary>
    /// Coin pool. Start pre-creates 200 coins, and CreateCoins and CreateCoinsFromObstacle draw
    /// from it for every cell.
    /// </summary>
    public GameCoinManager m_CoinManager;
    private CameraAttachment m_CameraTrail;
    
    private GameObject m_CutsceneTileAnimationObject;

    public MenuCameraTransforms MenuCamTransforms;
    public float MenuCameraOffset = 0;
    #endregion
    #endregion
    #region Properties
    /// <summary>
    /// Read-only access to the single scene instance registered in Awake.
    /// </summary>
    public static csGranRun Instance
    {
        get
        {
            return _Instance;
        }
    }
    #endregion

    #region Methods

    #region Unity Methods

    /// <summary>
    /// Awake is called when the script instance is being loaded
    /// </summary>
    private void Awake()
    {
        // Awake runs before any Start, so other components can safely use Instance from their own
        // Start.
        _Instance = this;
    }

    /// <summary>
    /// Start is called just before any of the Update methods is called the first time
    /// </summary>
    private void Start()
    {
        //Load notification string
        string str = AVAndroidInterface.Notification.GetNotificationString();
        // Reads the string returned by the notification interface and records it as an analytics
        // event, but only when it is not empty.
        if (str != string.Empty)
        {
            GoogleAnalytics.Instance.LogEvent("Notifications", "local", str, 0);
        }
        
        // Copies the player's saved gem count into the session value before any menu or game logic
        // runs.
        GameData.GemsToSpend = PlayerData.Gems;
        // Tile and segment definitions are loaded here, before CreateCells runs further down and
        // asks AGSegmentManager for segments.
        AVTileLoader.Load("ServerData_tiles");
        AVSegmentLoader.Load("ServerData_segments");
        
        // Screen dimensions and mission data are set up before the mission bar is refreshed
        // through NMenuManager below.
        DrawingSettings.DetectDimensions();
        Mission.LoadAll();
        Mission.UpdateCurrentMissionSet();

        // Pre-creates 200 coins, so that spawning coins for the first cells draws from existing
        // objects instead of creating new ones mid-frame.
        m_CoinManager.CreateCoins(200);
        
        #region Cell loading
        //Create and draw all the cells and load and draw and textures we're going to use
        if (!PlayerData.CompletedTutorial)
        {
            // A player who has not finished the tutorial starts in the Tutorial sub-theme.
            // CreateCells reads this to decide whether to queue its opening StraightEmpty tile.
            GameData.CurrentSubTheme = enCellSubTheme.Tutorial;
        }
        // The flight and boost flags are cleared before the first cells are built, because
        // CreateCellModel picks glider tiles for run cells while SpawnFlightTiles is set.
        GameData.SpawnFlightTiles = false;
        GameData.SpawnFlightTiles2 = false;
        GameData.SpawnBoostTiles = false;
        CreateCells();
        #endregion
        // tileOffsetY holds the total height drop that CreateNextCell adds after each Hill_Down
        // cell. It is reset here, after CreateCells.
        GameData.tileOffsetY = 0;
        Application.targetFrameRate = 60;

        NMenuManager.Manager.m_MissionComplete.SetBarExternal();
        
        // Counts one play session each time this component starts.
        PlayerData.NumTimesPlayed++;
        AVGameCenterUnity.SignIn();
        AVAdMobManager.Instance.ToString();

        // Repeats the bus warm-up ten times. Each pass asks GetRandomBus for a random colour, so
        // different passes can reach different colour variants of the same bus type.
        for (int i = 0; i < 10; i++)
		{
       		CreateBuses(); 
		}

        // Three passes of the common obstacle warm-up.
        CreateInitialObstacles();
        //Create two extra sets just for luck
        CreateInitialObstacles();
        CreateInitialObstacles();
        // Last warm-up step, for the powerup prefabs. It runs after the cells exist, so it does
        // not hold up cell creation.
        CreatePowerups();
    }

    /// <summary>
    /// Instantiate and immediately dispose of all powerup and most important obstacles.
    /// </summary>
    private void CreatePowerups()
    {
        //bonus letters cannot be initialized, there should be little to initialize anyway


        GameObject initializer = GetPowerupGameObject(PowerUpType.CoinMultiplier);

        // The null check covers types that GetPowerupGameObject maps to no prefab, and prefab
        // slots left empty in the inspector.
        if (initializer != null)
        {
            // Creates one instance at the origin and returns it to the pool at once. The
            // instantiation cost is paid during loading, and the pool is left holding an instance
            // for later Create calls.
            PoolingManager.Recycle(PoolingManager.Create(initializer, Vector3.zero, Quaternion.identity));
        }

        initializer = GetPowerupGameObject(PowerUpType.DoubleJump);

        if (initializer != null)
        {
            PoolingManager.Recycle(PoolingManager.Create(initializer, Vector3.zero, Quaternion.identity));
        }

        initializer = GetPowerupGameObject(PowerUpType.Magnet);

        if (initializer != null)
        {
            PoolingManager.Recycle(PoolingManager.Create(initializer, Vector3.zero, Quaternion.identity));
        }

        initializer = GetPowerupGameObject(PowerUpType.ScoreMultiplier);

        if (initializer != null)
        {
            PoolingManager.Recycle(PoolingManager.Create(initializer, Vector3.zero, Quaternion.identity));
        }

        // Warming the mystery box leaves an instance in the pool. CreatePowerups(cell) only places
        // a mystery box when PoolingManager.GetIsOneInPool finds one there.
        initializer = GetPowerupGameObject(PowerUpType.MysteryBox);

        if (initializer != null)
        {
            PoolingManager.Recycle(PoolingManager.Create(initializer, Vector3.zero, Quaternion.identity));
        }

        initializer = GetPowerupGameObject(PowerUpType.ChristmasPresent);

        if (initializer != null)
        {
            PoolingManager.Recycle(PoolingManager.Create(initializer, Vector3.zero, Quaternion.identity));
        }
    }

    /// <summary>
    /// Warms one instance of each bus type through the pool. The coloured types go through
    /// GetRandomBus, so each call touches only one of the four colours, while BUS_MINI has a single
    /// prefab.
    /// </summary>
    private void CreateBuses()
    {
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BUS));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BUS_MINI));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BENDY_BUS));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BENDY_BUS_2));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BENDY_BUS_2_TRIPLE));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BENDY_BUS_2_QUAD));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BENDY_BUS_2_FIVE));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.SAFE_BUS));
    }

    /// <summary>
    /// Initialize most commonly used obstacles at loading.
    /// Testing showed this to be more effecient, since it usefully 'wasted'
    /// the GPU's processing on compiling shaders, stopping in-game stopping.
    /// </summary>
    private void CreateInitialObstacles()
    {
        //Make actual pipes, scenery etc
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.PIPE));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.PIPE_LONG));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.PIPE_CHOCK));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.SPRING_PLATFORM));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_UP));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_DOWN));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_HIGH));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_LEFT_RIGHT));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_LEFT_RIGHT_HIGH));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_RIGHT_LEFT));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_RIGHT_LEFT_HIGH));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.RAMP));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.ROAD_SIGN));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.TAXI));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.TRAFFIC_CALM_MID));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.TRAFFIC_CALM_SIDE));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.TRAFFIC_CALM_SIDE_MIRROR));
        // This warm-up list leaves out the buses, which CreateBuses handles, and also BOLLARD,
        // AMERICAN_FOOTBALLER, BURGER, TREX and FAT_MAN. Those are instantiated the first time a
        // tile asks for them.
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.BANANA));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.COFFEE_DEAD));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.COFFEE_WAVING));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.ROAD_WORKS));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.FENCE));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.FENCE_DUCK));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.FENCE_JUMP));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.ARROW_DUCK));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_LEFT_RIGHT_KERB));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_RIGHT_LEFT_KERB));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_DOWN_KERB));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_HIGH_KERB));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_KERB));
        PoolingManager.Recycle(CreateMeshForObstacleType(AGObstacleType.GRIND_SECTION_UP_KERB));
    }
    
    /// <summary>
    /// Creates the character.  Why, you say, would you create it?  It's there already!
    /// Well, this little fix is so we can switch characters without being down on FPS.  Coroutines involved.
    /// </summary>
    /// <param name="fromCoroutine">is used to decide if you want to create the character from a coroutine.</param>
    public void CreateCharacter(bool fromCoroutine = false, bool fromMenu = false)
    {
        // Without the coroutine flag, the character model is built at once, in the caller's frame.
        // With it, the build is deferred through CreateChar.
        if(!fromCoroutine)
        {
            m_GamePlayer.CreateCharacterModel(fromMenu);
        }
        else
        {
            StartCoroutine(CreateChar(fromMenu));
        }
    }

    /// <summary>
    /// Waits for WaitForEndOfFrame before building the model, so the build runs after the current
    /// frame has rendered instead of inside the caller's frame.
    /// </summary>
    private IEnumerator CreateChar(bool fromMenu)
    {
        yield return new WaitForEndOfFrame();
        m_GamePlayer.CreateCharacterModel(fromMenu);
    }
    
    /// <summary>
    /// Stops the obstacle sounds.
    /// </summary>
    public void StopObstacleSounds()
    {
        // Forwards the stop call to every live cell. Cells already released from m_cells are not
        // reached.
        for (int i = 0; i < m_cells.Count; i++)
        {
            m_cells[i].StopSounds();
        }
    }

    /// <summary>
    /// Checks the if collides.
    /// </summary>
    /// <returns>
    /// The if collides.
    /// </returns>
    /// <param name='pos'>
    /// If set to <c>true</c> position.
    /// </param>
    public Transform CheckIfCollides(Vector3 pos)
    {
        // A tiny physics sphere of radius 0.001 acts as a cheap gate. If no collider overlaps the
        // point, the method returns null without asking any cell.
        if (Physics.CheckSphere(pos, .001f))
        {
            Transform trans = null;
            // Asks the cells in list order and returns the first transform found, so older cells
            // are checked before newer ones.
            for (int i = 0; i < m_cells.Count; i++)
            {
                //Check if we've collided with anything
                Transform t = m_cells[i].CheckIfCollideWithAnObstacle(pos);
                trans = t;
                if (t && (trans != null))
                {
                    return trans;
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Stops the obstacle movement.
    /// </summary>
    public void StopObstacleMovement()
    {
        for (int i = 0; i < m_cells.Count; i++)
        {
            m_cells[i].StopMovement();
        }
    }
    
    /// <summary>
    /// Mutes the obstacles.
    /// </summary>
    /// <param name='mute'>
    /// Mute.
    /// </param>
   public void MuteObstacles(bool mute)
    {
        // Mutes or unmutes every live cell, then applies the same flag to the player's rocket
        // sound.
        for (int i = 0; i < m_cells.Count; i++)
        {
            m_cells[i].Mute(mute);
        }
        m_GamePlayer.MuteRocket(mute);
    }


   /// <summary>
   /// Pauses the obstacle audio.
   /// </summary>
   /// <param name='paused'>
   /// Paused.
   /// </param>
    public void PauseObstacleAudio(bool paused)
    {
        // Pauses or resumes audio on every live cell. Unlike MuteObstacles, it leaves the player's
        // rocket alone.
        for (int i = 0; i < m_cells.Count; i++)
        {
            m_cells[i].Pause(paused);
        }
    }
    
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled
    /// </summary>
    private void Update()
    {
        // The segment manager ticks every frame, whatever the game state and even while paused.
        AGSegmentManager.Update();

        // Shift+P leaves testing mode and loads the scene named "Editor".
        if (REUtility.ShiftHeld() && Input.GetKeyDown(KeyCode.P))
        {
            REMain.IsInTestingMode = false;
            Application.LoadLevel("Editor");
        }


        // The playing branch splits on pause. Coins update even when paused, while the player,
        // cells, trash dumpers and powerup timer advance only when unpaused. The
        // CreateNewCellsIfNeeded call after this block still runs while paused.
        if (GameData.GameState == GameState.Playing)
        {
            m_CoinManager.OnUpdate();

            if (!GameData.IsPaused)
            {
                // Counts unpaused play time since the last powerup spawn, which
                // CreatePowerups(cell) compares with TimeBeforePowerupSpawn and
                // MinTimeBetweenPowerups.
                timeSincePowerupSpawned += Time.deltaTime;
                m_GamePlayer.OnUpdate();
                //Iterate through the cells to see if the player is in any one of them
                for (int i = 0; i < m_cells.Count; i++)
                {
                    m_cells[i].OnUpdate();
                }
                AGTrashDumperManager.OnUpdate();
            }

            //Do calculation to see if cells need created
            CreateNewCellsIfNeeded(false);
        }
       

        // Holding Comma or Period changes TestingSpeed by 0.2 per second. At 60 fps that is about
        // 0.0033 per frame, and the result is clamped to GameConstants.MinSpeed and MaxSpeed.
        if (Input.GetKey(KeyCode.Comma))
        {
            REMain.TestingSpeed -= 0.2f * Time.deltaTime;
            REMain.TestingSpeed = Mathf.Max(REMain.TestingSpeed, GameConstants.MinSpeed);
        }

        if (Input.GetKey(KeyCode.Period))
        {
            REMain.TestingSpeed += 0.2f * Time.deltaTime;
            REMain.TestingSpeed = Mathf.Min(REMain.TestingSpeed, GameConstants.MaxSpeed);
        }


    }

    /// <summary>
    /// Returns the main camera's orthographic size as it stands.
    /// </summary>
    public float GetCameraOrtzoomSize()
    {
        return Camera.main.orthographicSize;
    }

    /// <summary>
    /// Same tween as the overload below, with a fixed duration of 0.5 seconds.
    /// </summary>
    public void ApplyCameraTransform(CutsceneCameraTransform trans)
    {
        ApplyCameraTransform(trans, 0.5f);
    }

    /// <summary>
    /// Snaps the main camera to the pose. With useCoroutine, the move is deferred to the end of the
    /// frame through LateCameraMove, so it shows from the next rendered frame.
    /// </summary>
    public void ApplyInstantCameraTransform(CutsceneCameraTransform trans, bool useCoroutine = true)
    {
        if (!useCoroutine)
        {
            Camera.main.gameObject.transform.position = trans.CamPosition;
            Camera.main.gameObject.transform.rotation = Quaternion.Euler(trans.CamRotation);
        }
        else
        {
            StartCoroutine(LateCameraMove(trans));
        }
    }

    /// <summary>
    /// Waits until the current frame has rendered, then sets the camera's position and rotation
    /// directly.
    /// </summary>
    private IEnumerator LateCameraMove(CutsceneCameraTransform trans)
    {
        yield return new WaitForEndOfFrame();

        Camera.main.gameObject.transform.position = trans.CamPosition;
        Camera.main.gameObject.transform.rotation = Quaternion.Euler(trans.CamRotation);
    }

    /// <summary>
    /// Starts separate position and rotation tweens on the main camera, both eased out over the
    /// given time. CamRotation is taken as Euler angles and turned into a quaternion for the
    /// rotation tween.
    /// </summary>
    public void ApplyCameraTransform(CutsceneCameraTransform trans, float time)
    {
        TweenPosition pos = TweenPosition.Begin(Camera.main.gameObject, time, trans.CamPosition);
        pos.method = UITweener.Method.EaseOut;

        TweenRotation rot = TweenRotation.Begin(Camera.main.gameObject, time, Quaternion.Euler(trans.CamRotation));
        rot.method = UITweener.Method.EaseOut;
    }

    #endregion
    /// <summary>
    /// This method's only the first time we create levels
    /// We create two sets of level cells on top of eachother and we iterate them down until they reach the bottom
    /// at which point they get teleported back to the top
    /// </summary>
    private void CreateCells()
    {
        // Every fresh build starts in the NewYork theme with ThemeChangeTimer set to 30, and loads
        // that theme's environment before any cell model is requested.
        GameData.CurrentTheme = enCellTheme.NewYork;
        GameData.ThemeChangeTimer = 30;
        BMXEnvironmentManager.Instance.LoadEnvironment(GameData.CurrentTheme);

        //Create the start
        stCell newCell = new stCell(Vector3.zero, enCellDir.North, enCellType.StartTile, null);
        // The start cell is pinned to height 0, so it sits at the world origin.
        newCell.CellPosition.y = 0;

        // The start cell goes in first, so it is index 0 and becomes the parent that
        // CreateNextCell extends from.
        m_cells.Add(newCell);

        RenderSettings.skybox = HollywoodPack.SkyboxMaterial;

        // Outside the tutorial, one StraightEmpty is queued so the tile after the start is plain
        // road. In the tutorial, the queue is left for AGSegmentManager to fill.
        if (GameData.CurrentSubTheme != enCellSubTheme.Tutorial)
        {
            GameData.TileSpawnList.Add(AVTile.StraightEmpty);
        }

        // ForceCreate builds cells even though the player has not yet reached
        // CELL_POS_BEFORE_REMOVE, and it skips the trimming step.
        CreateNewCellsIfNeeded(true);
    }

    /// <summary>
    /// Rebuilds the track from the origin, for example when the player is brought back into a run.
    /// DestroyAllCells has already released the old cells, but GameData.PlayerCurrentCell still
    /// refers to the old one, so the new first cell copies its CellTheme from it before the
    /// reference is replaced at the end.
    /// </summary>
    public void CreateResurrectionCells()
    {
        DestroyAllCells();

        GameData.TileSpawnList.Clear();

        stCell newCell = new stCell(Vector3.zero, enCellDir.North, enCellType.Run, null);
        newCell.CellTheme = GameData.PlayerCurrentCell.CellTheme;
        newCell.CellPosition.y = 0;
        
        m_cells.Add(newCell);

        // One StraightEmpty is queued, so the cell after the new starting Run cell is plain road.
        GameData.TileSpawnList.Add(AVTile.StraightEmpty);

        CreateNewCellsIfNeeded(true);
        
        // Points the player at the new first cell, which stays at index 0 because the forced call
        // above does no trimming.
        GameData.PlayerCurrentCell = m_cells[0];
    }

    private void CreateNewCellsIfNeeded(bool ForceCreate)
    {
        // Tops up the tile queue until it holds at least 7 entries, stopping early if m_cells
        // grows past GameConstants.MaxCells. The 100-pass cap ends the loop even if a pass adds
        // nothing. For example, with 3 queued tiles and each AddSegments(1) adding one tile, four
        // passes run.
        for (int i = 0; GameData.TileSpawnList.Count <= 6 && m_cells.Count <= GameConstants.MaxCells && i < 100; i++)
        {
            // While the player is in the DeathRocket state, only plain straight tiles are queued
            // instead of new segments.
            if (m_GamePlayer.currentPlayerState == PlayerState.DeathRocket)
            {
                GameData.TileSpawnList.Add(AVTile.StraightEmpty);
            }
            else
            {
                AGSegmentManager.AddSegments(1);
            }
        }

        //Iterate through 2 cells at a time (only up to the second to last cell)
        if ((m_cells.IndexOf(GameData.PlayerCurrentCell) >= CELL_POS_BEFORE_REMOVE && GameData.PlayerTimer > 0.5f) || ForceCreate)
        {
            //Don't loop throught them all, iterate through from the player through to the end
            //Removes cells we dont need anymore
            if (!ForceCreate)
            {
                // Trimming happens only when the player's cell is at index CELL_POS_BEFORE_REMOVE
                // or later and PlayerTimer exceeds 0.5, or when forced. It walks backwards from
                // the cell behind the player down to index 0, so each RemoveAt leaves the lower
                // indices valid. With the player at index 3, cells 2, 1 and 0 are recycled and the
                // player ends at index 0.
                for (int i = m_cells.IndexOf(GameData.PlayerCurrentCell) - 1; i >= 0; i--)
                {
                    if (GameData.PlayerCurrentCell != m_cells[i])
                    {
                        //Remove the references to them as well to allow for garbage collection
                        RecycleCell(m_cells[i]);
                        m_cells.RemoveAt(i);
                    }
                }
            }

            // The list size before appending marks where the new cells start. CreateNextCell then
            // extends the track from the last cell until the tile queue runs out, and the obstacle
            // loop below touches only the cells it added.
            int indexOfFirstCreatedCell = m_cells.Count;
            //Create the next cells
            CreateNextCell(m_cells[m_cells.Count - 1], m_cells.Count);

            //Iterate through the cells and initialize at the beginning. These numbers have been tested and give a good balance of performance
            for (int i = 0; i < 6 && i < m_cells.Count; i++)
            {
                // Only the first six cells from the front get models, coins and powerups. Since
                // the player's cell is at the front after trimming, cells further out are built
                // when they move into this window, and InitializeTile's flag keeps each from being
                // built twice.
                InitializeTile(m_cells[i]);
            }

            //Iterate to the end and initialize obstacles, this holds back some framerate so spread it out
            for (int j = indexOfFirstCreatedCell; j < m_cells.Count; j++)
            {
                // Obstacles are created for every newly added cell right away, including cells
                // beyond the six-cell window, so a cell can hold obstacles before its model
                // exists.
                InitializeTileObstacles(m_cells[j]);
            }
        }
    }
    
    private void InitializeTile(stCell cell)
    {
        // Builds the model, coins and powerups of a cell once.
        if (!cell.HasInitialized)
		{
			// The flag must be set before CreateCellModel runs. Some cell types call
			// ClearUninitilized from there, which removes every cell still marked uninitialized
			// and re-runs cell generation. Setting it first keeps this cell from being removed or
			// built again by that nested call.
			cell.HasInitialized = true;
			//Create the objects for this cell
			CreateCellModel(cell);
			
			//Create coins
			CreateCoins(cell);

            // Powerups come after coins and share the cell's flags, so they are placed once per
            // cell.
            InitializeTilePowerups(cell);
		}
    }

    private void InitializeTileObstacles(stCell cell)
    {
        // Unlike InitializeTile, this flag is set after creation, because CreateObstacles does not
        // re-enter cell generation.
        if (!cell.HasInitializedObstacles)
        {
            CreateObstacles(cell);
            cell.HasInitializedObstacles = true;
        }
    }

    private void InitializeTilePowerups(stCell cell)
    {
        // Places this cell's powerups once. The flag stops a second call from rolling the spawn
        // chances again for the same cell.
        if (!cell.HasInitializedPowerups)
        {
            CreatePowerups(cell);
            cell.HasInitializedPowerups = true;
        }
    }

    /// <summary>
    /// Builds one cell from the head of the tile queue, places it one CellSpacing past its parent
    /// in the parent's direction, links the two, appends it, then recurses on it. The recursion
    /// therefore takes the whole queue in one call, unless a branching cell stops it. The return
    /// value reports only whether this level added a cell.
    /// </summary>
    private bool CreateNextCell(stCell previous, int cellCount)
    {
        // A parent with a secondary direction that the player has not visited yet blocks further
        // cells, so nothing is appended past it.
        if (!previous.Visited && (previous.CellDirectionSecondary != enCellDir.None))
            return false;

        //Init to a straight cell
        AVTile tileToUse = AVTile.StraightEmpty;

        // Takes the queue head. With an empty queue, no cell is made, and the StraightEmpty set
        // above is never used.
        if (GameData.TileSpawnList.Count > 0)
        {
            tileToUse = GameData.TileSpawnList[0];
            GameData.TileSpawnList.RemoveAt(0);
        }
        else
        {
            //Won't find a direction so don't spawn a cell
            return false;
        }
        
        stCell parent = previous;
        // Vector3 is a struct, so this is a copy, and moving it does not move the parent cell.
        Vector3 parentCentrePos = parent.CellPosition;

        // The step follows the parent's heading. A parent at (0,0,0) heading North yields
        // (0,0,CellSpacing), a parent heading West yields (-CellSpacing,0,0), and any other
        // direction leaves the position unchanged.
        switch (parent.CellDirection)
        {
            case enCellDir.North:
                parentCentrePos.z += GameConstants.CellSpacing;
                break;
            case enCellDir.South:
                parentCentrePos.z -= GameConstants.CellSpacing;
                break;
            case enCellDir.East:
                parentCentrePos.x += GameConstants.CellSpacing;
                break;
            case enCellDir.West:
                parentCentrePos.x -= GameConstants.CellSpacing;
                break;
        }

        if (previous != null)
        {
            switch (previous.CellType)
            {
                case enCellType.StartTile:
                    break;
                case enCellType.Run:
                    break;
                case enCellType.Hill_Down:
                    if (m_GamePlayer.currentPlayerState != PlayerState.DeathRocket)
                    {
                        // A cell after a Hill_Down parent is placed 10 units lower, and the same
                        // drop is added to GameData.tileOffsetY. After two hill cells, later cells
                        // sit at y -20. The drop is skipped in the DeathRocket state.
                        parentCentrePos.y -= 10;
                        GameData.tileOffsetY -= 10;
                    }
                    break;
                case enCellType.Mega_Ramp_Start:
                    break;
                
            }
        }

        //We know we have to create a new cell now. We also know its the next cell from a straight 'left' or 'right'
        //Create the the actual cell then just set the map variables
        stCell _newCell = new stCell(parentCentrePos, enCellDir.North, tileToUse.Type, previous);
        // The constructor is given North, but the heading is then overwritten with the parent's,
        // so a straight run keeps its direction. The theme comes from GameData at creation time.
        _newCell.TileDefinition = tileToUse;
        _newCell.CellTheme = GameData.CurrentTheme;
        _newCell.CellDirection = parent.CellDirection;
        _newCell.Previous = parent;
        
        //Link the cells and get their directions
        if (parent.CellDirection == enCellDir.North)
        {
            // Links run both ways: the parent points forward to the new cell, and the new cell
            // points back on the opposite side.
            parent.NeighbourN = _newCell;
            _newCell.NeighbourS = previous;
        }
        if (parent.CellDirection == enCellDir.South)
        {
            parent.NeighbourS = _newCell;
            _newCell.NeighbourN = previous;
        }
        if (parent.CellDirection == enCellDir.East)
        {
            parent.NeighbourE = _newCell;
            _newCell.NeighbourW = previous;
        }
        if (parent.CellDirection == enCellDir.West)
        {
            parent.NeighbourW = _newCell;
            _newCell.NeighbourE = previous;
        }

        // The cell is appended before recursing, so m_cells stays in track order.
        m_cells.Add(_newCell);
        CreateNextCell(_newCell, cellCount + 1);
        return true;
    }

    /// <summary>
    /// Full rebuild: releases every cell, then runs the first-time build again, including the theme
    /// and environment setup.
    /// </summary>
    public void RecreateCells()
    {
        DestroyAllCells();
        CreateCells();
    }
    /// <summary>
    /// Drops the queued tiles and every cell that has no model yet, except the player's, then
    /// regenerates the track. CreateCellModel calls this right after changing CurrentSubTheme or
    /// SpawnFlightTiles, so cells queued under the old setting are replaced by ones made under the
    /// new one.
    /// </summary>
    public void ClearUninitilized()
    {
        GameData.TileSpawnList.Clear();
        AGTrashDumperManager.Release();
        //Remove Cells above the previous cell
        for (int i = m_cells.Count - 1; i >= 0; i--)
        {
            // Cells that already have a model are kept, so the road the player can see does not
            // vanish.
            if (m_cells[i] != GameData.PlayerCurrentCell && !m_cells[i].HasInitialized)
            {
                RecycleCell(m_cells[i]);
                m_cells.RemoveAt(i);
            }
        }
        GameData.TileSpawnList.Clear();

        CreateNewCellsIfNeeded(true);
    }
    /// <summary>
    /// Keeps only the player's cell, built or not, clears the flight and boost flags, and regrows
    /// the track from that cell, starting with one plain StraightEmpty tile.
    /// </summary>
    public void DestroyAndCreate()
    {
        GameData.SpawnFlightTiles = false;
        GameData.SpawnFlightTiles2 = false;
        GameData.SpawnBoostTiles = false;
        GameData.TileSpawnList.Clear();
        AGTrashDumperManager.Release();
        
        //Remove Cells above the previous cell
        for (int i = m_cells.Count - 1; i >= 0; i--)
        {
			if (m_cells[i] != GameData.PlayerCurrentCell)
            {
                RecycleCell(m_cells[i]);
 				m_cells.RemoveAt(i);
            }    
        }
        GameData.TileSpawnList.Clear();
        GameData.TileSpawnList.Add(AVTile.StraightEmpty);
        CreateNewCellsIfNeeded(true);
    }

    /// <summary>
    /// Asks every live cell, from newest to oldest, to drop obstacles near it. What counts as near
    /// is up to stCell.
    /// </summary>
    public void RemoveNearbyObstacles()
    {
        for (int i = m_cells.Count - 1; i >= 0; i--)
        {
            m_cells[i].RemoveObstaclesIfNear();
        }
    }

    /// <summary>
    /// Releases every cell from the back, then replaces m_cells with a new list. Code that kept a
    /// reference to the old list is left holding an empty one.
    /// </summary>
    private void DestroyAllCells()
    {
        GameData.TileSpawnList.Clear();
        AGTrashDumperManager.Release();

        for (int i = m_cells.Count - 1; i >= 0; i--)
        {
            RecycleCell(m_cells[i]);
            m_cells.RemoveAt(i);
        }
        m_cells.Clear();
        m_cells = new List<stCell>();
    }

    /// <summary>
    /// All cell disposal goes through here, so any extra clean-up added for cells applies to every
    /// removal path.
    /// </summary>
    private void RecycleCell(stCell cell)
    {
        cell.Release();
    }
    
    /// <summary>
    /// Creates the obstacles.
    /// </summary>
    /// <param name='cell'>
    /// Cell.
    /// </param>
    private void CreateObstacles(stCell cell)
    {
        // Tiles with no obstacle list get no obstacles.
        if (cell.TileDefinition.Obstacles != null)
        {
            foreach (AGObstacleDefinition obstacle in cell.TileDefinition.Obstacles)
            {
                //Create the object and store a reference to it
                AGObstacle obj = new AGObstacle(CreateMeshForObstacleType(obstacle.Type), obstacle, cell);
                //Allows for easier recycling since obstacles have moving fx
                cell.m_ObstacleList.Add(obj);
                
                // Each obstacle's CoinLocations array must be non-null, since its Length is read.
                // Each coin is spawned with the obstacle's GameObject passed as parent and is
                // added to the cell's coin list, which lets it be handled with that cell.
                for (int i = 0; i < obstacle.CoinLocations.Length; i++)
                {
                    CreateCoinsFromObstacle(cell, obj.m_CachedTransform.gameObject, obstacle.CoinLocations[i]);
                }
            }
        }
    }

    /// <summary>
    /// Creates the coins.
    /// </summary>
    /// <param name='cell'>
    /// Cell.
    /// </param>
    private void CreateCoins(stCell cell)
    {
        // Fixed coin locations are relative to the tile and are offset by CellPosition. A location
        // (1,0,5) on a cell at (0,-10,40) spawns a coin at (1,-10,45).
        if (cell != null && cell.TileDefinition != null && cell.TileDefinition.CoinLocations != null)
        {
            foreach (Vector3 coinLocation in cell.TileDefinition.CoinLocations)
            {
                cell.m_Coins.Add(m_CoinManager.SpawnCoin(coinLocation + cell.CellPosition));
            }

            // CoinCurves is read with no null check, so a tile with coin locations also needs a
            // curve array, even if it is empty. The speed value is PlayerUpdateTimeMultiplier ×
            // (PlayerRunSpeed / boostMult) × 25. With multiplier 1, speed 0.6 and boostMult 1 that
            // gives 15, and with boostMult 2 it gives 7.5, while boostMult is also passed on
            // separately.
            for (int i = 0; i < cell.TileDefinition.CoinCurves.Length; i++)
            {
                CoinCurveGenerator.GenerateCurve(cell.CellPosition + cell.TileDefinition.CoinCurves[i].Position, m_GamePlayer.PlayerUpdateTimeMultiplier * (GameData.PlayerRunSpeed / m_GamePlayer.boostMult) * 25, cell, m_CoinManager, cell.TileDefinition.CoinCurves[i].MinCoins, cell.TileDefinition.CoinCurves[i].MaxCoins, cell.TileDefinition.CoinCurves[i].JumpType, cell.TileDefinition.CoinCurves[i].FromCenter, m_GamePlayer.boostMult);
            }
        }
    }
    
    /// <summary>
    /// Creates the coins from obstacle.
    /// </summary>
    /// <param name='cell'>
    /// Cell.
    /// </param>
    /// <param name='parentObject'>
    /// Parent object.
    /// </param>
    /// <param name='pos'>
    /// Position.
    /// </param>
    private void CreateCoinsFromObstacle(stCell cell, GameObject parentObject, Vector3 pos)
    {
        // The coin position is given as is, together with the obstacle's GameObject as parent, and
        // the coin is added to the cell's coin list.
        cell.m_Coins.Add(m_CoinManager.SpawnCoin(pos, parentObject));
    }





    /// <summary>
    /// Picks a colour variant for a bus type. Random.Range with int bounds excludes the upper
    /// bound, so rand is 0 to 3, mapping to the base, blue, yellow and red prefabs. For example,
    /// BENDY_BUS_2 with rand 2 returns SceneryBusBendyDoubleYellow. Types without colour variants,
    /// such as BUS_MINI, return null.
    /// </summary>
    public GameObject GetRandomBus(AGObstacleType type)
    {
        // The colour is drawn before the type is checked, so every call consumes one random
        // number, even for a type that returns null.
        int rand = UnityEngine.Random.Range(0, 4);

        switch (type)
        {
            case AGObstacleType.BUS:
                switch (rand)
                {
                    case 0:
                        return Obstacles.SceneryBus;
                    case 1:
                        return Obstacles.SceneryBusBlue;
                    case 2:
                        return Obstacles.SceneryBusYellow;
                    case 3:
                        return Obstacles.SceneryBusRed;

                }
                break;
            case AGObstacleType.BENDY_BUS:
                switch (rand)
                {
                    case 0:
                        return Obstacles.SceneryBusBendy;
                    case 1:
                        return Obstacles.SceneryBusBendyBlue;
                    case 2:
                        return Obstacles.SceneryBusBendyYellow;
                    case 3:
                        return Obstacles.SceneryBusBendyRed;

                }
                break;
            case AGObstacleType.BENDY_BUS_2:
                switch (rand)
                {
                    case 0:
                        return Obstacles.SceneryBusBendyDouble;
                    case 1:
                        return Obstacles.SceneryBusBendyDoubleBlue;
                    case 2:
                        return Obstacles.SceneryBusBendyDoubleYellow;
                    case 3:
                        return Obstacles.SceneryBusBendyDoubleRed;

                }
                break;
            case AGObstacleType.BENDY_BUS_2_TRIPLE:
                switch (rand)
                {
                    case 0:
                        return Obstacles.SceneryBusBendyTriple;
                    case 1:
                        return Obstacles.SceneryBusBendyTripleBlue;
                    case 2:
                        return Obstacles.SceneryBusBendyTripleYellow;
                    case 3:
                        return Obstacles.SceneryBusBendyTripleRed;

                }
                break;
            case AGObstacleType.BENDY_BUS_2_QUAD:
                switch (rand)
                {
                    case 0:
                        return Obstacles.SceneryBusBendyQuad;
                    case 1:
                        return Obstacles.SceneryBusBendyQuadBlue;
                    case 2:
                        return Obstacles.SceneryBusBendyQuadYellow;
                    case 3:
                        return Obstacles.SceneryBusBendyQuadRed;

                }
                break;
            case AGObstacleType.BENDY_BUS_2_FIVE:
                switch (rand)
                {
                    case 0:
                        return Obstacles.SceneryBusBendyFive;
                    case 1:
                        return Obstacles.SceneryBusBendyFiveBlue;
                    case 2:
                        return Obstacles.SceneryBusBendyFiveYellow;
                    case 3:
                        return Obstacles.SceneryBusBendyFiveRed;

                }
                break;
            case AGObstacleType.SAFE_BUS:
                switch (rand)
                {
                    case 0:
                        return Obstacles.ScenerySafeBus;
                    case 1:
                        return Obstacles.ScenerySafeBusBlue;
                    case 2:
                        return Obstacles.ScenerySafeBusYellow;
                    case 3:
                        return Obstacles.ScenerySafeBusRed;
                }
                break;
        }


        return null;
    }


    /// <summary>
    /// Creates the mesh for obstacle type.
    /// </summary>
    /// <returns>
    /// The mesh for obstacle type.
    /// </returns>
    /// <param name='type'>
    /// Type.
    /// </param>
    private AVManagedGameObject CreateMeshForObstacleType(AGObstacleType type)
    {
        //Work out which mesh we should create
        switch (type)
        {
            // All coloured bus types get a random colour each time. The same obstacle definition
            // can therefore show different colours on different runs.
            case AGObstacleType.BUS:
                return (PoolingManager.Create(GetRandomBus(type)));
            case AGObstacleType.BUS_MINI:
                return (PoolingManager.Create(Obstacles.SceneryBusMini));
            case AGObstacleType.BENDY_BUS:
                return (PoolingManager.Create(GetRandomBus(type)));
            case AGObstacleType.BENDY_BUS_2:
                return (PoolingManager.Create(GetRandomBus(type)));            
            case AGObstacleType.BENDY_BUS_2_TRIPLE:
                return (PoolingManager.Create(GetRandomBus(type)));
            case AGObstacleType.BENDY_BUS_2_QUAD:
                return (PoolingManager.Create(GetRandomBus(type)));
            case AGObstacleType.BENDY_BUS_2_FIVE:
                return (PoolingManager.Create(GetRandomBus(type)));
            case AGObstacleType.SAFE_BUS:
                return (PoolingManager.Create(GetRandomBus(type)));
            case AGObstacleType.BOLLARD:
                return (PoolingManager.Create(Obstacles.SceneryBollard));
            case AGObstacleType.PIPE:
                return (PoolingManager.Create(Obstacles.SceneryPipe));
            case AGObstacleType.PIPE_LONG:
                return (PoolingManager.Create(Obstacles.SceneryPipeLong));
            case AGObstacleType.PIPE_CHOCK:
                return (PoolingManager.Create(Obstacles.SceneryPipeChock));
            case AGObstacleType.SPRING_PLATFORM:
                return (PoolingManager.Create(Obstacles.SpringPlatform));
            case AGObstacleType.GRIND_SECTION:
                return (PoolingManager.Create(Obstacles.GrindSection));
            case AGObstacleType.GRIND_SECTION_UP:
                return (PoolingManager.Create(Obstacles.GrindSectionUp));
            case AGObstacleType.GRIND_SECTION_DOWN:
                return (PoolingManager.Create(Obstacles.GrindSectionDown));
            case AGObstacleType.GRIND_SECTION_HIGH:
                return (PoolingManager.Create(Obstacles.GrindSectionHigh));
            case AGObstacleType.GRIND_SECTION_LEFT_RIGHT:
                return (PoolingManager.Create(Obstacles.GrindSectionLeftToRight));
            case AGObstacleType.GRIND_SECTION_LEFT_RIGHT_HIGH:
                return (PoolingManager.Create(Obstacles.GrindSectionLeftToRightHigh));
            case AGObstacleType.GRIND_SECTION_RIGHT_LEFT:
                return (PoolingManager.Create(Obstacles.GrindSectionRightToLeft));
            case AGObstacleType.GRIND_SECTION_RIGHT_LEFT_HIGH:
                return (PoolingManager.Create(Obstacles.GrindSectionRightToLeftHigh));
            case AGObstacleType.RAMP:
                return (PoolingManager.Create(Obstacles.SceneryRamp));
            case AGObstacleType.ROAD_SIGN:
                return (PoolingManager.Create(Obstacles.SceneryRoadSign));
            case AGObstacleType.TAXI:
                return (PoolingManager.Create(Obstacles.SceneryTaxi));
            case AGObstacleType.TRAFFIC_CALM_MID:
                return (PoolingManager.Create(Obstacles.SceneryTrafficCalmingMid));
            case AGObstacleType.TRAFFIC_CALM_SIDE:
                return (PoolingManager.Create(Obstacles.SceneryTrafficCalmingSide));
            case AGObstacleType.TRAFFIC_CALM_SIDE_MIRROR:
                return (PoolingManager.Create(Obstacles.SceneryTrafficCalmingSideMirror));
            case AGObstacleType.AMERICAN_FOOTBALLER:
                return (PoolingManager.Create(Obstacles.SceneryAmericanFootballer));
            case AGObstacleType.BANANA:
                return (PoolingManager.Create(Obstacles.SceneryBanana));
            case AGObstacleType.BURGER:
                return (PoolingManager.Create(Obstacles.SceneryBurger));
            case AGObstacleType.COFFEE_DEAD:
                return (PoolingManager.Create(Obstacles.SceneryCoffeDead));
            case AGObstacleType.COFFEE_WAVING:
                return (PoolingManager.Create(Obstacles.SceneryCoffeeWaving));
            case AGObstacleType.ROAD_WORKS:
                return (PoolingManager.Create(Obstacles.SceneryRoadWorks));
            case AGObstacleType.TREX:
                return (PoolingManager.Create(Obstacles.SceneryTrex));
            case AGObstacleType.FAT_MAN:
                return (PoolingManager.Create(Obstacles.SceneryFatMan));
            case AGObstacleType.FENCE:
                return (PoolingManager.Create(Obstacles.SceneryFence));
            case AGObstacleType.FENCE_DUCK:
                return (PoolingManager.Create(Obstacles.SceneryFenceDuck));
            case AGObstacleType.FENCE_JUMP:
                return (PoolingManager.Create(Obstacles.SceneryFenceJump));
            case AGObstacleType.ARROW_DUCK:
                return (PoolingManager.Create(Obstacles.ArrowDuck));
            case AGObstacleType.GRIND_SECTION_LEFT_RIGHT_KERB:
                return (PoolingManager.Create(Obstacles.GrindSectionLeftToRightKerb));
            case AGObstacleType.GRIND_SECTION_RIGHT_LEFT_KERB:
                return (PoolingManager.Create(Obstacles.GrindSectionRightToLeftKerb));
            case AGObstacleType.GRIND_SECTION_DOWN_KERB:
                return (PoolingManager.Create(Obstacles.GrindSectionDownKerb));
            case AGObstacleType.GRIND_SECTION_HIGH_KERB:
                return (PoolingManager.Create(Obstacles.GrindSectionHighKerb));
            case AGObstacleType.GRIND_SECTION_KERB:
                return (PoolingManager.Create(Obstacles.GrindSectionKerb));
            case AGObstacleType.GRIND_SECTION_UP_KERB:
                // A type not listed falls out of the switch and returns null. The warm-up passes
                // that result straight to PoolingManager.Recycle, and CreateObstacles wraps it in
                // an AGObstacle.
                return (PoolingManager.Create(Obstacles.GrindSectionUpKerb));
        }
        
        //No mesh found
        return null;
    }

    /// <summary>
    /// Starts the new game.
    /// </summary>
    public void StartNewGame()
    {
        // Sets up a run. A player who has finished the tutorial gets the Default sub-theme, and
        // otherwise the tutorial start is logged and the Tutorial sub-theme is used.
        GameData.JustRun = true;
        if (PlayerData.CompletedTutorial)
        {
            GameData.CurrentSubTheme = enCellSubTheme.Default;
        }
        else
        {
            string chara = string.Empty;
            // The analytics label depends only on whether the selected character index is 3.
            if (PlayerData.CharacterSelected == 3)
            {
                chara = "Corvette";
            }
            else
            {
                chara = "AMY";
            }
            GoogleAnalytics.Instance.LogEvent("Tutorial", "Started", chara, 1);
            GameData.CurrentSubTheme = enCellSubTheme.Tutorial;
            
        }
        // Counts the run before any per-run state is reset.
        PlayerData.RunsDone++;
        
        MenuPlay.PowerupFill.Reset();
        
        NMenuManager.Manager.ResetPlay();

        // The player is created before GameState becomes Playing, so Update's playing branch never
        // runs without a player.
        CreatePlayer();
        GameData.GameState = GameState.Playing;
        GameAudioController.PlayMainMusic();

        // Mission sets are refreshed, and the mission bar is updated after, so it shows the
        // refreshed set.
        Mission.UpdateCurrentMissionSet();

        NMenuManager.Manager.m_MissionComplete.SetBarExternal();
        NMenuManager.Manager.HideDeathRocketTilt();
    }

    /// <summary>
    /// Used to quickly restart the level from the death screen
    /// </summary>
    public void RunAgain()
    {
        // Clears the per-run mystery box state and spawn flags before the cells are rebuilt.
        // ResetData runs before CreateCells so the new cells use the reset sub-theme, and
        // StartNewGame then sets the sub-theme for play.
        GameData.GotMysteryBoxThisRun = false;
        GameData.MysteryBoxChance = 0.0f;
        GameData.SpawnBoostTiles = false;
        GameData.SpawnFlightTiles = false;
        GameData.SpawnFlightTiles2 = false;
        DestroyAllCells();
        ResetData();
        CreateCells();
        StartNewGame();
    }

    /// <summary>
    /// Returns to the menu state. Cells are released and the theme's environment is unloaded, then
    /// CreateCells reloads the NewYork environment and rebuilds the cells the menu shows.
    /// </summary>
    public void EndGame()
    {
        DestroyAllCells();
        BMXEnvironmentManager.Instance.UnloadEnvironment(GameData.CurrentTheme);
        ResetData();

        CreateCells();

        GameAudioController.PlayAmbientStreet();
    }

    /// <summary>
    /// Resets the data.
    /// </summary>
    private void ResetData()
    {
        // Resets segment generation and run distance. It picks City or Tutorial according to
        // tutorial progress, before CreateCells reads the sub-theme.
        AGSegmentManager.ResetData();
        if (PlayerData.CompletedTutorial)
            GameData.CurrentSubTheme = enCellSubTheme.City;
        else
            GameData.CurrentSubTheme = enCellSubTheme.Tutorial;
        GameData.DistanceThisRun = 0;
    }

    /// <summary>
    /// Screens the rect.
    /// </summary>
    /// <returns>
    /// The rect.
    /// </returns>
    /// <param name='tx'>
    /// Tx.
    /// </param>
    /// <param name='ty'>
    /// Ty.
    /// </param>
    /// <param name='tw'>
    /// Tw.
    /// </param>
    /// <param name='th'>
    /// Th.
    /// </param>
    public static Rect screenRect(float tx,float ty,float tw,float th)
	{
		// Turns screen fractions into pixels. On a 1920×1080 screen, (0.5, 0.25, 0.1, 0.1) becomes
		// x 960, y 270, w 192, h 108.
		float x = tx * Screen.width;
		float y = ty * Screen.height;
		float w = tw * Screen.width;
		float h = th * Screen.height;
		return new Rect(x,y,w,h);
	}
    
    /// <summary>
    /// Creates the player.
    /// </summary>
    private void CreatePlayer()
    {       
        // Passes through to the player object, which builds the playable player.
        m_GamePlayer.CreatePlayer();
    }

    
    /// <summary>
    /// Creates the powerups.
    /// </summary>
    /// <param name='cell'>
    /// Cell.
    /// </param>
    private void CreatePowerups(stCell cell)
    {
        // Rolls each powerup slot on the tile once, when the cell is first built, and places the
        // winners at the slot position offset by CellPosition.
        if (cell != null && cell.TileDefinition != null && cell.TileDefinition.Powerups != null)
        {
            foreach (AVPowerupDefinition powerup in cell.TileDefinition.Powerups)
            {
                //decide whether to sapwn one
                bool spawn = false;

                // Random.Range(0, 100) with int bounds gives 0 to 99, and letters use <=. An
                // integer chance of 10 therefore passes on 0 to 10, an 11 percent chance.
                if (powerup.Type == PowerUpType.DailyTaskLetter)
                {
                    if (DailyTaskManager.Manager.WordAvailable)
                    {
                        if (UnityEngine.Random.Range(0, 100) <=
                            (powerup.UseGlobalChance ?
                            GameConstants.GlobalLetterChance : powerup.Chance))
                        {
                            spawn = true;
                        }
                    }
                    else
                    {
                        // When no letter word is available, the slot can become a mystery box
                        // instead. That happens only once per run, after 25 seconds of running,
                        // with a strict < test. Because the definition is a class, assigning
                        // MysteryBox changes the shared definition, so later reads of it see
                        // MysteryBox.
                        if (!GameData.GotMysteryBoxThisRun)
                        { 
                            if (m_GamePlayer.timeRunning >= 25.0f)
                            {
                                if(UnityEngine.Random.Range(0, 100) < (powerup.UseGlobalChance ? GameData.MysteryBoxChance : powerup.Chance))
                                {
                                    spawn = true;
                                    powerup.Type = PowerUpType.MysteryBox;
                                } 
                            }
                        }
                    }
                }
                else
                {
                    // Below run speed 0.7 the normal global chance is used, and above it the
                    // high-speed chance, each divided by the run speed floored at PowerupMinSpeed.
                    // For example, a chance of 30 at speed 0.5 with a minimum of 0.4 gives 60. A
                    // spawn is forced once TimeBeforePowerupSpawn has passed, but every spawn
                    // still needs MinTimeBetweenPowerups to have elapsed, and it resets the timer.
                    if (GameData.PlayerRunSpeed < 0.7f)
                    {
                        if (timeSincePowerupSpawned > GameConstants.TimeBeforePowerupSpawn || UnityEngine.Random.Range(0, 100) <= (powerup.UseGlobalChance ? (GameConstants.GlobalPowerupChance / (GameData.PlayerRunSpeed >= GameConstants.PowerupMinSpeed ? GameData.PlayerRunSpeed : GameConstants.PowerupMinSpeed)) : powerup.Chance))
                        {
                            if (timeSincePowerupSpawned > GameConstants.MinTimeBetweenPowerups)
                            {
                                timeSincePowerupSpawned = 0;
                                spawn = true;
                            }
                        }
                    }
                    else
                    {
                        if (timeSincePowerupSpawned > GameConstants.TimeBeforePowerupSpawn || UnityEngine.Random.Range(0, 100) <= (powerup.UseGlobalChance ? (GameConstants.GlobalPowerupChanceHighSpeed / (GameData.PlayerRunSpeed >= GameConstants.PowerupMinSpeed ? GameData.PlayerRunSpeed : GameConstants.PowerupMinSpeed)) : powerup.Chance))
                        {
                            if (timeSincePowerupSpawned > GameConstants.MinTimeBetweenPowerups)
                            {
                                timeSincePowerupSpawned = 0;
                                spawn = true;
                            }
                        }
                    }
                }
                
                if (spawn)
                {
                    // A fixed-type slot uses its own type. A Random slot instead draws from
                    // randomPowerupsForSpawn below.
                    if (powerup.Type != PowerUpType.Random)
                    {
                        GameObject powerupGameObject = GetPowerupGameObject(powerup.Type);

                        // Letters map to no prefab, so no pooled object is made for them, and they
                        // are spawned through DailyTaskManager below instead.
                        if (powerupGameObject != null)
                        {
                            // Ordinary powerups are always created. A mystery box is created only
                            // when none has been collected this run and the pool reports a free
                            // instance, so at most the pooled instances are reused.
                            if (powerup.Type != PowerUpType.MysteryBox)
                            {
                                AVManagedGameObject powerupMesh = PoolingManager.Create(powerupGameObject,
                                                                    powerup.Position + cell.CellPosition,
                                                                    Quaternion.identity);
                                cell.PowerUps.Add(new PowerUpObject(powerupMesh, powerup.Type));
                            }
                            else if (!GameData.GotMysteryBoxThisRun && PoolingManager.GetIsOneInPool(powerupGameObject))
                            {
                                AVManagedGameObject powerupMesh = PoolingManager.Create(powerupGameObject,
                                                                    powerup.Position + cell.CellPosition,
                                                                    Quaternion.identity);
                                cell.PowerUps.Add(new PowerUpObject(powerupMesh, powerup.Type));
                            }
                        }

                        if (powerup.Type == PowerUpType.DailyTaskLetter)
                        {
                            DailyTaskManager.Manager.SpawnLetter(cell, powerup.Position + cell.CellPosition);
                        }
                    }
                    else
                    {
                        // The random pick draws one of Magnet, ScoreMultiplier or DoubleJump. If
                        // that slot's prefab is empty, nothing is placed.
                        PowerUpType randomType = GetRandomPowerupIndexFromArray();
                        GameObject powerupGameObject = GetPowerupGameObject(randomType);
                        if (powerupGameObject != null)
                        {
                            AVManagedGameObject powerupMesh = PoolingManager.Create(powerupGameObject,
                                                                    powerup.Position + cell.CellPosition,
                                                                    Quaternion.identity);
                            cell.PowerUps.Add(new PowerUpObject(powerupMesh, randomType));
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Gets the powerup game object.
    /// </summary>
    /// <returns>
    /// The powerup game object.
    /// </returns>
    /// <param name='type'>
    /// Type.
    /// </param>
    private GameObject GetPowerupGameObject(PowerUpType type)
    {
        // Maps a powerup type to its prefab. Types with no case, such as Random and
        // CoinMultiplier, fall through to null, as does DailyTaskLetter on purpose.
        switch (type)
        {
            case PowerUpType.DailyTaskLetter:
                //letter automanaged in DailyTaskManager
                return null;
            case PowerUpType.ScoreMultiplier:
                return PowerupPrefabs.ScoreMultiplierPrefab;
            case PowerUpType.Magnet:
                return PowerupPrefabs.MagnetPrefab;
            case PowerUpType.MonthlyCollectable:
                return PowerupPrefabs.MonthlyCollectable;
            case PowerUpType.MysteryBox:
                return PowerupPrefabs.MysteryBox;
            case PowerUpType.DoubleJump:
                return PowerupPrefabs.DoubleJump;
            case PowerUpType.ChristmasPresent:
                return PowerupPrefabs.ChristmasPresent;
        }
        return null;
    }

    /// <summary>
    /// Gets the random powerup index from array.
    /// </summary>
    /// <returns>
    /// The random powerup index from array.
    /// </returns>
    private PowerUpType GetRandomPowerupIndexFromArray()
    {
        // The int overload of Random.Range excludes the upper bound, so each of the three entries
        // is equally likely.
        return randomPowerupsForSpawn[UnityEngine.Random.Range(0, randomPowerupsForSpawn.Length)];
    }
    
    /// <summary>
    /// Converts the range of a value e.g. a value in range 1-360 to a value in range 45-75
    /// </summary>
    /// <returns>
    /// The converted range.
    /// </returns>
    /// <param name='originalStart'>
    /// Original start.
    /// </param>
    /// <param name='originalEnd'>
    /// Original end.
    /// </param>
    /// <param name='newStart'>
    /// New start.
    /// </param>
    /// <param name='newEnd'>
    /// New end.
    /// </param>
    /// <param name='value'>
    /// Value.
    /// </param>
    public static float ConvertRange(float originalStart, float originalEnd, float newStart, float newEnd, float value)
    {
        // Linear mapping from one range to another. Mapping 5 from 0..10 to 100..200 gives a scale
        // of 10 and a result of 150. When the original start equals the original end, the float
        // division produces infinity or NaN.
        float scale = (newEnd - newStart) / (originalEnd - originalStart);
        return (newStart + ((value - originalStart) * scale));
    }
    
    /// <summary>
    /// Creates the cell model.
    /// </summary>
    /// <param name='cell'>
    /// If set to <c>true</c> cell.
    /// </param>
    private void CreateCellModel(stCell cell)
    {
        // The model's yaw follows the cell heading: North 0, East 90, South 180 and West 270
        // degrees about Y. Any other heading keeps the identity rotation.
        Quaternion quat = Quaternion.identity;
        switch(cell.CellDirection)
        {
            case enCellDir.East:
                quat = Quaternion.Euler(0,90,0);
                break;
            case enCellDir.South:
                quat = Quaternion.Euler(0,180,0);
                break;
            case enCellDir.West:
                quat = Quaternion.Euler(0,270,0);
                break;
        }

        // Picks the model source by cell type. A type with no case here gets no model, and
        // CellModel is left as it was.
        switch (cell.CellType)
        {
            case enCellType.StartTile:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetStartTile(false, cell), cell.CellPosition, quat);
                break;

            case enCellType.Run:
                //Get the correct mesh to go on this cell
                if (m_GamePlayer.currentPlayerState == PlayerState.Flying || GameData.SpawnFlightTiles)
                {
                    // Glider tiles replace normal road while the player flies or after a mega ramp
                    // has set SpawnFlightTiles.
                    cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomGliderTile(cell), cell.CellPosition, quat);
                }
                else
                {
                    // The straight-tile picker is told whether the next cell is also a Run cell,
                    // so the tile can be chosen to join the one after it.
                    cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomStraightTile(cell, cell.GetNextCell() != null && cell.GetNextCell().CellType == enCellType.Run), cell.CellPosition, quat);
                }
                break;

            case enCellType.Small_Bridge:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetSmallBridge(cell), cell.CellPosition, quat);
                break;
            case enCellType.Bridge:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityBridge(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Bridge_Left_Lane:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityBridge(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Bridge_Middle_Lane:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityBridge(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Bridge_Right_Lane:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityBridge(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Bridge_Two_Lane:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityBridge(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.RoadBridge:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRoadBridge(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Broken_Bridge:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetBrokenBridge(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Broken_Bridge_Center:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetBrokenBridgeCenter(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Broken_Bridge_Left:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetBrokenBridgeLeft(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Broken_Bridge_Right:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetBrokenBridgeRight(cell, cell.CellType), cell.CellPosition, quat);
                break;
            case enCellType.Tunnel_Start:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetTunnelStart(cell), cell.CellPosition, quat);
                // Entering a tunnel switches the sub-theme to City and regenerates every cell not
                // yet built, so the road ahead follows the new sub-theme.
                GameData.CurrentSubTheme = enCellSubTheme.City;
                ClearUninitilized();
                break;
            case enCellType.TutorialEnd:
                // The end of the tutorial looks like a straight tile, then moves generation to
                // City and replaces the cells already queued under the tutorial.
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomStraightTile(cell, cell.GetNextCell() != null && cell.GetNextCell().CellType == enCellType.Run), cell.CellPosition, quat);
                GameData.CurrentSubTheme = enCellSubTheme.City;
                ClearUninitilized();
                break;
            case enCellType.Tunnel:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetTunnelSection(cell), cell.CellPosition, quat);
                break;
            case enCellType.Park_Gate:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomStraightTile(cell, cell.GetNextCell() != null && cell.GetNextCell().CellType == enCellType.Run), cell.CellPosition, quat);
                // Both branches set City here, and ClearUninitilized then runs either way.
                if (GameData.CurrentSubTheme == enCellSubTheme.City || GameData.CurrentSubTheme == enCellSubTheme.Default)
                    GameData.CurrentSubTheme = enCellSubTheme.City;
                else
                {
                    GameData.CurrentSubTheme = enCellSubTheme.City;
                }
                ClearUninitilized();
                break;
            case enCellType.Hill_Down:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomHillTile(cell), cell.CellPosition, quat);
                break;
            case enCellType.Mega_Ramp:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomMegaRampTile(cell), cell.CellPosition, quat);
                // The flag makes later Run cells use glider tiles. ClearUninitilized rebuilds the
                // cells already queued so the flag reaches them too.
                GameData.SpawnFlightTiles = true;
                ClearUninitilized();
                break;
            case enCellType.Mega_Ramp_Start:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomMegaRampStartTile(cell), cell.CellPosition, quat);

                break;
            case enCellType.City_Bridge_Start:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityBridgeStart(cell), cell.CellPosition, quat);
                break;
            case enCellType.City_Bridge_End:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityBridgeEnd(cell), cell.CellPosition, quat);
                break;
            case enCellType.Underpass_Start:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetUnderpassStart(cell), cell.CellPosition, quat);
                break;
            case enCellType.City_Underpass_End:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetCityUnderpassEnd(cell), cell.CellPosition, quat);
                // A City underpass end regenerates the queued cells only when the sub-theme was
                // neither City nor Default. The Park underpass end below does the opposite.
                if (GameData.CurrentSubTheme == enCellSubTheme.City || GameData.CurrentSubTheme == enCellSubTheme.Default)
                    GameData.CurrentSubTheme = enCellSubTheme.City;
                else
                {
                    GameData.CurrentSubTheme = enCellSubTheme.City;
                    ClearUninitilized();
                }
                break;
            case enCellType.Park_Underpass_End:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetRandomStraightTile(cell, cell.GetNextCell() != null && cell.GetNextCell().CellType == enCellType.Run), cell.CellPosition, quat);
                if (GameData.CurrentSubTheme == enCellSubTheme.City || GameData.CurrentSubTheme == enCellSubTheme.Default)
                {
                    GameData.CurrentSubTheme = enCellSubTheme.City;
                    ClearUninitilized();
                }
                else
                    GameData.CurrentSubTheme = enCellSubTheme.City;
                break;
            case enCellType.Underpass_Tile:
                cell.CellModel = PoolingManager.Create(BMXEnvironmentHelper.GetUnderpassSection(cell), cell.CellPosition, quat);
                break;
        }
    }

    /// <summary>
    /// Chains an array of cells onto previousCell in one direction. Each cell gets Previous and
    /// two-way neighbour links, then becomes the parent of the next. For [A, B] heading North after
    /// P: P.N = A, A.S = P, A.N = B, B.S = A.
    /// </summary>
    private void LinkCells(stCell[] cellsToLink, stCell previousCell, enCellDir direction)
    {
        for (int i = 0; i < cellsToLink.Length; i++)
        {
            cellsToLink[i].Previous = previousCell;
            switch (direction)
            {
                case enCellDir.North:
                    cellsToLink[i].NeighbourS = previousCell;
                    previousCell.NeighbourN = cellsToLink[i];
                    break;
                case enCellDir.East:
                    cellsToLink[i].NeighbourW = previousCell;
                    previousCell.NeighbourE = cellsToLink[i];
                    break;
                case enCellDir.South:
                    cellsToLink[i].NeighbourN = previousCell;
                    previousCell.NeighbourS = cellsToLink[i];
                    break;
                case enCellDir.West:
                    cellsToLink[i].NeighbourE = previousCell;
                    previousCell.NeighbourW = cellsToLink[i];
                    break;
            }

            previousCell = cellsToLink[i];
        }
    }

    /// <summary>
    /// A cell counts as straight when it has a neighbour on the side opposite its heading, which is
    /// the side it was entered from. A heading of None always returns false.
    /// </summary>
    private bool IsStraightCell(stCell cell)
    {
        switch (cell.CellDirection)
        {
            case enCellDir.North:
                if (cell.NeighbourS != null)
                {
                    return true;
                }
                break;
            case enCellDir.East:
                if (cell.NeighbourW != null)
                {
                    return true;
                }
                break;
            case enCellDir.South:
                if (cell.NeighbourN != null)
                {
                    return true;
                }
                break;
            case enCellDir.West:
                if (cell.NeighbourE != null)
                {
                    return true;
                }
                break;
        }

        return false;
    }
    
    /// <summary>
    /// Gives the corner rotation and whether the turn is left, from the heading and which side
    /// neighbour exists. North returns 270 and left with a west neighbour, otherwise 90 and right.
    /// East returns 180 and right with a south neighbour, otherwise 0 and left. The out parameter
    /// is always assigned, and a heading of None gives 0 and not left.
    /// </summary>
    private float GetCornerCellRotation(stCell cell, out bool left)
    {
        //Cell comes at us from north side
        if (cell.CellDirection == enCellDir.North)
        {
            //Left turn if at us from the east
            if (cell.NeighbourW != null)
            {
                left = true;
                return 270.0f;
            }
            //Right turn if coming at us from west
            else
            {
                left = false;
                return 90.0f;
            }
        }
        
        //Cell comes from east
        if (cell.CellDirection == enCellDir.East)
        {
            //Left turn if at us from north
            if (cell.NeighbourS != null)
            {
                left = false;
                return 180.0f;
            }
            //Right turn if coming at us from south
            else
            {
                left = true;
                return 0.0f;
            }
        }
        
        //Cell comes from south
        if (cell.CellDirection == enCellDir.South)
        {
            //Left turn if at us from west
            if (cell.NeighbourW != null)
            {
                left = false;
                return 270.0f;
            }
            //Right turn if coming at us from east
            else
            {
                left = true;
                return 90.0f;
            }
        }
        
        //Cell comes from west
        if (cell.CellDirection == enCellDir.West)
        {
            //Left turn if at us from south
            if (cell.NeighbourS != null)
            {
                left = true;
                return 180.0f;
            }
            //Right turn if coming at us from north
            else
            {
                left = false;
                return 0.0f;
            }
        }
        
        left = false;
        return 0.0f;
    }

    /// <summary>
    /// Returns the largest local X scale among the object and its direct children. Scales are
    /// compared, not multiplied, and grandchildren are ignored: a root of 1 with a child of 2 gives
    /// 2.
    /// </summary>
    private float GetApproxXScale(AVManagedGameObject obj)
    {
        float xScale = obj.transform.localScale.x;
        
        for (int c = 0; c < obj.transform.childCount; c++)
        {
            Transform child = obj.transform.GetChild(c).transform;
            if (child.localScale.x > xScale)
            {
                xScale = child.localScale.x;
            }
        }
        
        return xScale;
    }

    /// <summary>
    /// Going into the background reschedules the local notifications.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        //Pause
		if(pauseStatus == true)
        {
            SetUpNotifications();
        }
    }
    
    /// <summary>
    /// Clears the existing notifications first, then schedules the weekend set with ids 0 to 9 and
    /// the weekday set with ids from 20.
    /// </summary>
    private void SetUpNotifications()
    {
        AVAndroidInterface.Notification.ClearNotifications();
        
        ScheduleWeekendNotifications();
        SchedulePeriodicNotifications();

    }
    
    /// <summary>
    /// The time argument arrives as seconds from now. Adding GetTime turns it into absolute seconds
    /// since the Unix epoch, cast to int, and andoffset is passed along as the notification id.
    /// </summary>
    private void SetUpNotif(string title, string contents, int time, int andoffset)
    {
        //need to make this START from now
        time += (int)GetTime();

        AVAndroidInterface.Notification.StartNotification(time, title, contents, andoffset);

    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC, with fractions, measured against DateTime.UtcNow.
    /// </summary>
    public static double GetTime()
    {
        return (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
    }

    /// <summary>
    /// Regaining focus also reschedules, so SetUpNotifications can run on both the pause and the
    /// focus callbacks.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        //resume
        if (focus == true)
        {
            SetUpNotifications();
        }
    }
    
    /// <summary>
    /// Message bodies. Each scheduled notification picks one uniformly at random.
    /// </summary>
    private string[] notifs = new string[] {
        "You're missing out on the ride of your life!",
        "Get geared up for Car Racing!",
        "Make like a wheel and roll on over to Car Racing!",
        "Skid on over to Car Racing!"
    };
    
    private void ScheduleWeekendNotifications()
    {
        // The next Saturday at 12:05 local time, as found by AVUtility, then weekly for five weeks
        // with ids 0 to 4. Sundays use ids 5 to 9 the same way.
        DateTime firstSaturday = AVUtility.GetNextOccurringDay(System.DateTime.Now, DayOfWeek.Saturday, TimeSpan.FromHours(12) + TimeSpan.FromMinutes(5));
        
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSaturday), 0);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSaturday + TimeSpan.FromDays(7)), 1);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSaturday + TimeSpan.FromDays(14)), 2);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSaturday + TimeSpan.FromDays(21)), 3);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSaturday + TimeSpan.FromDays(28)), 4);
        
        DateTime firstSunday = AVUtility.GetNextOccurringDay(System.DateTime.Now, DayOfWeek.Sunday, TimeSpan.FromHours(12) + TimeSpan.FromMinutes(5));
        
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSunday), 5);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSunday + TimeSpan.FromDays(7)), 6);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSunday + TimeSpan.FromDays(14)), 7);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSunday + TimeSpan.FromDays(21)), 8);
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(firstSunday + TimeSpan.FromDays(28)), 9);

    }
    
    private void SchedulePeriodicNotifications()
    {
        // Weekday reminders start at 13:10 local time today.
        DateTime firstNotification = System.DateTime.Now.Date +
            TimeSpan.FromHours(13) + TimeSpan.FromMinutes(10);

        // If it is already past 08:10, which is five hours before the first slot, the series
        // starts tomorrow instead. At 09:00 the first reminder is 13:10 the next day.
        if (DateTime.Now > (firstNotification - TimeSpan.FromHours(5)))
        {
            firstNotification += TimeSpan.FromDays(1);
        }

        // Covers ten consecutive days and skips Saturdays and Sundays, so 6 to 8 reminders are
        // scheduled. Ids are 20 + i, which leaves gaps in 20 to 29 where weekend days fall.
        for (int i = 0; i < 10; i++)
        {
            DateTime notification = firstNotification + TimeSpan.FromDays(i);
            
            if (notification.DayOfWeek == DayOfWeek.Saturday ||
                notification.DayOfWeek == DayOfWeek.Sunday)
            {
                continue;
            }

            ScheduleGenericNotificationWithTime(notification, 20 + i);
        }
    }
    
    /// <summary>
    /// Schedules a single reminder with a random message at a given local time.
    /// </summary>
    private void ScheduleGenericNotificationWithTime(DateTime time, int id)
    {
        SetUpNotif("Car Racing", notifs[UnityEngine.Random.Range(0, notifs.Length)], (int)SecondsFromNow(time), id);
    }
    /// <summary>
    /// Local-time difference to now, truncated to whole seconds, and negative for a time already
    /// past.
    /// </summary>
    private long SecondsFromNow(DateTime finalTime)
    {
        return (long)(finalTime - DateTime.Now).TotalSeconds;
    }
    #endregion
}
