/*
 * Links one obstacle data record to its scene mesh, its row in the editor hierarchy and its
 * inspector panel. The constructor registers this instance in the record's subscriber list, builds
 * the inspector widgets and wraps every existing coin set. When the instance is added to the
 * scene, it loads a mesh chosen by obstacle type, parents it under the tile and places the coin
 * sets under that mesh. Each frame the inspector writes widget values straight into Data, and the
 * On...Changed handlers refresh the widgets and mark the tile dirty. _Update moves the start and
 * end poses from the keyboard, keeps them locked together while they are equal, and shows a ghost
 * end mesh while they differ.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class REObstacleInstance : REBaseInstance
{
    /// <summary>
    /// The record being edited. The full constructor adds this instance to its SubscribedObstacles
    /// list.
    /// </summary>
    public REObstacleData Data;
    /// <summary>
    /// The four Vector3 widgets write edits into Data through the OnPositionChanged handlers set up
    /// in the constructor. The float widgets below are instead read back into Data on every
    /// inspector draw.
    /// </summary>
    private REGUIVector3Widget m_StartPositionWidget;
    private REGUIVector3Widget m_EndPositionWidget;
    private REGUIVector3Widget m_StartRotationWidget;
    private REGUIVector3Widget m_EndRotationWidget;
    private REGUIFloatWidget m_ActivationDistanceWidget;
    private REGUIFloatWidget m_RotationActivationDistanceWidget;
    private REGUIFloatWidget m_SpeedWidget;
    private REGUIFloatWidget m_RotationSpeedWidget;
    /// <summary>
    /// Each dropdown keeps its own selected index per instance. _UpdateGUIWidgets sets that index
    /// from the matching enum field in Data.
    /// </summary>
    private GUIPopup m_TypeDropDown = new GUIPopup();
    private GUIPopup m_HitSoundDropDown = new GUIPopup();
    private GUIPopup m_IdleSoundDropDown = new GUIPopup();
    private GUIPopup m_AnimationOverrideDropDown = new GUIPopup();
    /// <summary>
    /// Shared by all instances and built once, from enum names, by the first full constructor. The
    /// Draw...Widget methods cast the selected index back to the enum, which assumes the enum
    /// values run 0, 1, 2 and so on in name order.
    /// </summary>
    private static GUIContent[] m_ObstacleTypeDropdownContent;
    private static GUIContent[] m_HitSoundDropdownContent;
    private static GUIContent[] m_IdleSoundDropdownContent;
    private static GUIContent[] m_AnimationOverrideDropDownContent;
    /// <summary>
    /// Tile whose transform holds the meshes and whose data receives the dirty flag after every
    /// edit.
    /// </summary>
    public RETileInstance TileParent;
    /// <summary>
    /// Mesh shown at the start pose. ObstacleEndMesh is a ghost shown at the end pose, and only
    /// while the start and end positions differ.
    /// </summary>
    public GameObject ObstacleMesh;
    public GameObject ObstacleEndMesh;
    /// <summary>
    /// Filled by SetMeshFromType from the mesh's colliders. _OnPostRender adds these values to the
    /// world position to draw the bounds box.
    /// </summary>
    private Vector3 m_BoundsMin;
    private Vector3 m_BoundsMax;
    /// <summary>
    /// One wrapper for each coin set in Data. OnCoinSetCreated and OnCoinSetRemoved keep the list
    /// in step with the data.
    /// </summary>
    public List<RECoinSetInstance> EditorCoinSets = new List<RECoinSetInstance>();

    /// <summary>
    /// Runs only the field initialisers, so Data, TileParent and all widgets stay unset.
    /// </summary>
    public REObstacleInstance()
    {
    }

    public REObstacleInstance(RETileInstance parent, REObstacleData data)
    {
        this.Data = data;
        // Registering here puts this instance in the record's subscriber list, which is how the
        // record holds a reference to it.
        this.Data.SubscribedObstacles.Add(this);
        this.TileParent = parent;
        this.m_StartPositionWidget = new REGUIVector3Widget();
        this.m_EndPositionWidget = new REGUIVector3Widget();
        this.m_StartRotationWidget = new REGUIVector3Widget();
        this.m_EndRotationWidget = new REGUIVector3Widget();
        // Each lambda captures this, so a widget edit changes this instance's Data immediately,
        // without waiting for a draw.
        this.m_StartPositionWidget.OnPositionChanged += pos => this.Data.StartPosition = pos;
        this.m_EndPositionWidget.OnPositionChanged += pos => this.Data.EndPosition = pos;
        this.m_StartRotationWidget.OnPositionChanged += rot => this.Data.StartRotation = rot;
        this.m_EndRotationWidget.OnPositionChanged += rot => this.Data.EndRotation = rot;
        // Static and lazily filled, so later instances reuse the same arrays instead of rebuilding
        // them.
        if (REObstacleInstance.m_ObstacleTypeDropdownContent == null)
        {
            string[] names = Enum.GetNames(typeof(AGObstacleType));
            REObstacleInstance.m_ObstacleTypeDropdownContent = new GUIContent[names.Length];
            for (int index = 0; index < names.Length; ++index)
                REObstacleInstance.m_ObstacleTypeDropdownContent[index] = new GUIContent(names[index]);
        }
        if (REObstacleInstance.m_HitSoundDropdownContent == null)
        {
            string[] names = Enum.GetNames(typeof(AGObstacleDefinition.HitSound));
            REObstacleInstance.m_HitSoundDropdownContent = new GUIContent[names.Length];
            for (int index = 0; index < names.Length; ++index)
                REObstacleInstance.m_HitSoundDropdownContent[index] = new GUIContent(names[index]);
        }
        if (REObstacleInstance.m_IdleSoundDropdownContent == null)
        {
            string[] names = Enum.GetNames(typeof(AGObstacleDefinition.IdleSound));
            REObstacleInstance.m_IdleSoundDropdownContent = new GUIContent[names.Length];
            for (int index = 0; index < names.Length; ++index)
                REObstacleInstance.m_IdleSoundDropdownContent[index] = new GUIContent(names[index]);
        }
        if (REObstacleInstance.m_AnimationOverrideDropDownContent == null)
        {
            string[] names = Enum.GetNames(typeof(AGObstacleDefinition.AnimationType));
            REObstacleInstance.m_AnimationOverrideDropDownContent = new GUIContent[names.Length];
            for (int index = 0; index < names.Length; ++index)
                REObstacleInstance.m_AnimationOverrideDropDownContent[index] = new GUIContent(names[index]);
        }
        // Seeded with the current values. _UpdateGUIWidgets later calls SetValue to resync them.
        this.m_ActivationDistanceWidget = new REGUIFloatWidget("Activation Distance", this.Data.ActivationDistance);
        this.m_RotationActivationDistanceWidget = new REGUIFloatWidget("Rotation Activation Distance", this.Data.RotationActivationDistance);
        this.m_SpeedWidget = new REGUIFloatWidget("Speed", this.Data.Speed);
        this.m_RotationSpeedWidget = new REGUIFloatWidget("Rotation Speed", this.Data.RotationSpeed);
        // Wraps the coin sets already in the record. The wrappers have no scene objects until
        // _AddToScene runs.
        for (int index = 0; index < data.CoinSetData.Count; ++index)
            this.EditorCoinSets.Add(new RECoinSetInstance(this, data.CoinSetData[index]));
        // Needed so the position texts and dropdown selections match Data before the first draw.
        this._UpdateGUIWidgets();
    }

    /// <summary>
    /// One rectangle is shared by every obstacle inspector, docked left of the hierarchy panel and
    /// below the header. For example, with a screen width of 1920, a hierarchy width of 300 and an
    /// inspector width of 400, the left edge is at x = 1220. UpdateInspectorRect repeats this
    /// formula when the screen is resized.
    /// </summary>
    private static Rect m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);

    /// <summary>
    /// Draws one hierarchy row: the indent, an expand toggle that appears only when there are coin
    /// sets, and the label, highlighted when selected. The child rows follow.
    /// </summary>
    public override void _DrawGUIInHierarchy(int level)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Space(RESettings.HeirarchyTabSize * level);
        if (this.EditorCoinSets.Count > 0 && GUILayout.Button(!this._Expanded ? "+" : "-", GUILayout.Width(20f), GUILayout.Height(20f)))
            this._Expanded = !this._Expanded;
        if (this._Selected)
            REUtility.Label(this._GetHeirarchyName(), RESettings.LabelSelectedStyle);
        else
            REUtility.Label(this._GetHeirarchyName());
        REUtility.CheckLastGUIObjectMouseDown(() => this._OnClickedInHeirarchy());
        GUILayout.EndHorizontal();
        // Children are drawn one level deeper. _DrawExpandedGUI returns at once when the row is
        // collapsed.
        this._DrawExpandedGUI(level + 1);
    }

    public override void _DrawExpandedGUI(int level)
    {
        if (!this._Expanded || this.EditorCoinSets == null)
            return;
        for (int index = 0; index < this.EditorCoinSets.Count; ++index)
            this.EditorCoinSets[index]._DrawGUIInHierarchy(level);
    }

    /// <summary>
    /// Returns true when the mouse is inside the inspector area.
    /// </summary>
    public override bool _DrawInspectorWindow()
    {
        this._DrawInspectorHeader("Obstacle Inspector");
        GUILayout.BeginArea(REObstacleInstance.m_InspectorWindowRect, GUI.skin.box);
        this._InspectorScrollVector = GUILayout.BeginScrollView(this._InspectorScrollVector);
        this.DrawTypeDropdownWidget();
        this.DrawHitSoundDropdownWidget();
        this.DrawIdleSoundDropdownWidget();
        this.DrawAnimationOverrideDropDownWidget();
        // Copied into Data on every draw, so a typed value takes effect on the same frame.
        this.Data.ActivationDistance = this.m_ActivationDistanceWidget.OnDraw();
        this.Data.RotationActivationDistance = this.m_RotationActivationDistanceWidget.OnDraw();
        this.Data.Speed = this.m_SpeedWidget.OnDraw();
        this.Data.RotationSpeed = this.m_RotationSpeedWidget.OnDraw();
        REUtility.Label("Start/End Position:");
        // The return value is not used because these widgets report changes through the handlers
        // set in the constructor.
        this.m_StartPositionWidget.OnDraw();
        this.m_EndPositionWidget.OnDraw();
        REUtility.Label("Start/End Rotation:");
        this.m_StartRotationWidget.OnDraw();
        this.m_EndRotationWidget.OnDraw();
        GUILayout.Space(8f);
        this.DrawButtonWidgets();
        GUILayout.EndScrollView();
        GUILayout.EndArea();
        // Checks the mouse position of the current GUI event against the shared inspector
        // rectangle.
        return REObstacleInstance.m_InspectorWindowRect.Contains(Event.current.mousePosition);
    }

    private void DrawTypeDropdownWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label("Type:");
        // Data is written only when the choice differs, so an unchanged selection causes no write
        // on each frame. The same pattern is used by the three dropdown methods below.
        AGObstacleType agObstacleType = (AGObstacleType) this.m_TypeDropDown.List(new Rect(0.0f, 0.0f, 100f, 16f), REObstacleInstance.m_ObstacleTypeDropdownContent, GUI.skin.box, GUI.skin.button);
        if (agObstacleType != this.Data.ObsType)
            this.Data.ObsType = agObstacleType;
        GUILayout.EndHorizontal();
    }

    private void DrawHitSoundDropdownWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label("Hit Sound:");
        AGObstacleDefinition.HitSound hitSound = (AGObstacleDefinition.HitSound) this.m_HitSoundDropDown.List(new Rect(0.0f, 0.0f, 100f, 16f), REObstacleInstance.m_HitSoundDropdownContent, GUI.skin.box, GUI.skin.button);
        if (hitSound != this.Data.HitSound)
            this.Data.HitSound = hitSound;
        GUILayout.EndHorizontal();
    }

    private void DrawIdleSoundDropdownWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label("Idle Sound:");
        AGObstacleDefinition.IdleSound idleSound = (AGObstacleDefinition.IdleSound) this.m_IdleSoundDropDown.List(new Rect(0.0f, 0.0f, 100f, 16f), REObstacleInstance.m_IdleSoundDropdownContent, GUI.skin.box, GUI.skin.button);
        if (idleSound != this.Data.IdleSound)
            this.Data.IdleSound = idleSound;
        GUILayout.EndHorizontal();
    }

    private void DrawAnimationOverrideDropDownWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label("Animation Override:");
        AGObstacleDefinition.AnimationType animationType = (AGObstacleDefinition.AnimationType) this.m_AnimationOverrideDropDown.List(new Rect(0.0f, 0.0f, 100f, 16f), REObstacleInstance.m_AnimationOverrideDropDownContent, GUI.skin.box, GUI.skin.button);
        if (animationType != this.Data.AnimationOverride)
            this.Data.AnimationOverride = animationType;
        GUILayout.EndHorizontal();
    }

    private void DrawButtonWidgets()
    {
        // Removal is handed to the parent tile, which owns the list of obstacles.
        if (GUILayout.Button("Remove Obstacle from Tile"))
            this.TileParent.RemoveFromTile(this);
        // Returns early unless Add Coin Set was pressed on this draw.
        if (!GUILayout.Button("Add Coin Set"))
            return;
        // Queued rather than run inline, so the coin-set list is not changed in the middle of this
        // GUI pass.
        REMain.Instance.PendingGUIOperations.Add(() => this.Data.CreateNewCoinSet());
    }

    public override void _OnScreenSizeChanged()
    {
        this.UpdateInspectorRect();
    }

    private void UpdateInspectorRect()
    {
        // Uses the same formula as the field initialiser, so the two must be changed together.
        REObstacleInstance.m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
    }

    public override string _GetHeirarchyName()
    {
        // Shows the enum name, for example "Obstacle: TAXI".
        return "Obstacle: " + this.Data.ObsType;
    }

    /// <summary>
    /// Pushes Data into every widget. The Vector3 widgets need UpdateStrings after Position is set
    /// so that their displayed text follows the new value.
    /// </summary>
    public override void _UpdateGUIWidgets()
    {
        this.m_StartPositionWidget.Position = this.Data.StartPosition;
        this.m_StartPositionWidget.UpdateStrings();
        this.m_EndPositionWidget.Position = this.Data.EndPosition;
        this.m_EndPositionWidget.UpdateStrings();
        this.m_StartRotationWidget.Position = this.Data.StartRotation;
        this.m_StartRotationWidget.UpdateStrings();
        this.m_EndRotationWidget.Position = this.Data.EndRotation;
        this.m_EndRotationWidget.UpdateStrings();
        this.m_ActivationDistanceWidget.SetValue(this.Data.ActivationDistance);
        this.m_RotationActivationDistanceWidget.SetValue(this.Data.RotationActivationDistance);
        this.m_SpeedWidget.SetValue(this.Data.Speed);
        this.m_RotationSpeedWidget.SetValue(this.Data.RotationSpeed);
        // Dropdown indices are the enum values cast to int, the reverse of the casts in the
        // Draw...Widget methods.
        this.m_TypeDropDown.SetSelectedItemIndex((int) this.Data.ObsType);
        this.m_HitSoundDropDown.SetSelectedItemIndex((int) this.Data.HitSound);
        this.m_IdleSoundDropDown.SetSelectedItemIndex((int) this.Data.IdleSound);
        this.m_AnimationOverrideDropDown.SetSelectedItemIndex((int) this.Data.AnimationOverride);
    }

    public override void _OnClickedInHeirarchy()
    {
        base._OnClickedInHeirarchy();
    }

    /// <summary>
    /// Removes the ghost end mesh when the row loses focus. The field is not cleared, but Unity's
    /// == null check treats a destroyed object as null once destruction has taken place, so _Update
    /// can create the ghost again.
    /// </summary>
    public override void _OnLostFocusInHeirarchy()
    {
        if (this.ObstacleEndMesh != null)
            UnityEngine.Object.Destroy(this.ObstacleEndMesh);
        base._OnLostFocusInHeirarchy();
    }

    /// <summary>
    /// The parent and position arguments are ignored. The mesh is placed from Data under
    /// TileParent, and each coin set is parented to the obstacle mesh at its own data position.
    /// </summary>
    public override void _AddToScene(GameObject parent, Vector3 position)
    {
        this.SetMeshFromType(this.Data.ObsType);
        // Also runs on a null list, so the mesh exists even if the list has been dropped.
        if (this.EditorCoinSets == null)
            return;
        for (int index = 0; index < this.EditorCoinSets.Count; ++index)
            this.EditorCoinSets[index]._AddToScene(this.ObstacleMesh, this.EditorCoinSets[index].Data.Position);
    }

    /// <summary>
    /// Left empty because the position comes from Data and is applied in SetMeshFromType and the
    /// On...Changed handlers.
    /// </summary>
    public override void _SetPosition(Vector3 position)
    {
    }

    /// <summary>
    /// Destroys and clears both meshes and resets the polygon count. SetMeshFromType calls this
    /// first, so a type change never leaves an old mesh behind.
    /// </summary>
    public override void _RemoveFromScene()
    {
        if (this.ObstacleMesh != null)
        {
            UnityEngine.Object.Destroy(this.ObstacleMesh);
            this.ObstacleMesh = null;
        }
        if (this.ObstacleEndMesh != null)
        {
            UnityEngine.Object.Destroy(this.ObstacleEndMesh);
            this.ObstacleEndMesh = null;
        }
        this._PolyCount = 0;
    }

    public override void _RefreshPositions()
    {
    }

    /// <summary>
    /// Holding Shift returns the ghost's position when one exists, so the bounds box follows the
    /// end pose. Otherwise it returns the start mesh position, or zero when nothing is in the
    /// scene.
    /// </summary>
    public override Vector3 _GetWorldPosition()
    {
        if (REUtility.ShiftHeld() && this.ObstacleEndMesh != null)
            return this.ObstacleEndMesh.transform.position;
        return this.ObstacleMesh == null ? Vector3.zero : this.ObstacleMesh.transform.position;
    }

    /// <summary>
    /// Rebuilds the mesh for a type in this order: tear down, instantiate, apply materials and
    /// colliders, measure bounds from the colliders, add mouse selectors, count triangles, parent,
    /// then set the pose. The local pose is set after parenting so it is relative to the tile. Set
    /// before parenting, Unity would keep that value as the world position when reparenting.
    /// </summary>
    private void SetMeshFromType(AGObstacleType type)
    {
        this._RemoveFromScene();
        this.ObstacleMesh = UnityEngine.Object.Instantiate(Resources.Load(this.GetMeshResourcePathFromType(type))) as GameObject;
        REMaterialManager.Instance.SetAllChildRenderersBasic(this.ObstacleMesh);
        REUtility.ApplyMeshCollidersToGameObject(this.ObstacleMesh);
        REUtility.CalculateColliderBounds(this.ObstacleMesh, out this.m_BoundsMin, out this.m_BoundsMax);
        REUtility.ApplyMouseSelectorsToGameObject(this.ObstacleMesh, this);
        this._PolyCount = REUtility.CalculateObjectTriangleCount(this.ObstacleMesh);
        this.ParentObjectToTile(this.ObstacleMesh, this.TileParent);
        this.ObstacleMesh.transform.localPosition = this.Data.StartPosition;
        this.ObstacleMesh.transform.localRotation = Quaternion.Euler(this.Data.StartRotation);
        this._UpdateGUIWidgets();
    }

    /// <summary>
    /// Logs and leaves the object unparented when the object, the tile or the tile mesh is missing.
    /// The pose set afterwards then acts as a world pose.
    /// </summary>
    private void ParentObjectToTile(GameObject go, RETileInstance tile)
    {
        if (go == null || go.transform == null)
        {
            Debug.Log("ParentObjectToTile: GameObject/Transform null");
        }
        else
        {
            if (tile == null)
                Debug.Log("ParentObjectToTile: tile null");
            else if (tile.TileMesh == null)
            {
                Debug.Log("ParentObjectToTile: tile.TileMesh null");
            }
            else
            {
                // Parents to the tile's current transform rather than to TileMesh, even though
                // only TileMesh is null-checked.
                go.transform.parent = tile.GetCurrentTransform();
            }
        }
    }

    /// <summary>
    /// Maps an obstacle type to a Resources path. For example, TAXI gives
    /// "Obstacles/Obstacles/taxi" and BUS gives "Obstacles/Obstacles/Buses/Bus".
    /// </summary>
    private string GetMeshResourcePathFromType(AGObstacleType type)
    {
        switch (type)
        {
            case AGObstacleType.BENDY_BUS:
                return "Obstacles/Obstacles/Buses/Bendy_Bus";
            case AGObstacleType.BENDY_BUS_2:
                return "Obstacles/Obstacles/Buses/Bendy_Bus_2X";
            case AGObstacleType.BENDY_BUS_2_TRIPLE:
                return "Obstacles/Obstacles/Buses/Bendy_Bus_2X_Triple";
            case AGObstacleType.BENDY_BUS_2_QUAD:
                return "Obstacles/Obstacles/Buses/Bendy_Bus_2X_Quad";
            case AGObstacleType.BENDY_BUS_2_FIVE:
                return "Obstacles/Obstacles/Buses/Bendy_Bus_2X_Five";
            case AGObstacleType.BOLLARD:
                return "Obstacles/Obstacles/bollard_LP";
            case AGObstacleType.BUS:
                return "Obstacles/Obstacles/Buses/Bus";
            case AGObstacleType.BUS_MINI:
                return "Obstacles/Obstacles/Bus_Mini";
            case AGObstacleType.GRIND_SECTION:
                return "Obstacles/Obstacles/GrindSection";
            case AGObstacleType.GRIND_SECTION_UP:
                return "Obstacles/Obstacles/GrindSectionUp";
            case AGObstacleType.GRIND_SECTION_DOWN:
                return "Obstacles/Obstacles/GrindSectionDown";
            case AGObstacleType.GRIND_SECTION_HIGH:
                return "Obstacles/Obstacles/GrindSectionHigh";
            case AGObstacleType.GRIND_SECTION_LEFT_RIGHT:
                return "Obstacles/Obstacles/GrindLeftToRight";
            case AGObstacleType.GRIND_SECTION_LEFT_RIGHT_HIGH:
                return "Obstacles/Obstacles/GrindSectionLeftToRightHigh";
            case AGObstacleType.GRIND_SECTION_RIGHT_LEFT:
                return "Obstacles/Obstacles/GrindRightToLeft";
            case AGObstacleType.GRIND_SECTION_RIGHT_LEFT_HIGH:
                return "Obstacles/Obstacles/GrindSectionRightToLeftHigh";
            case AGObstacleType.PIPE:
                return "Obstacles/Obstacles/Pipe";
            case AGObstacleType.PIPE_CHOCK:
                return "Obstacles/Obstacles/Pipe_Chock";
            case AGObstacleType.PIPE_LONG:
                return "Obstacles/Obstacles/Pipe_Long";
            case AGObstacleType.RAMP:
                return "Obstacles/Obstacles/Ramp";
            case AGObstacleType.ROAD_SIGN:
                return "Obstacles/Obstacles/roadSign";
            case AGObstacleType.SAFE_BUS:
                return "Obstacles/Obstacles/Buses/Safe_Bus";
            case AGObstacleType.SPRING_PLATFORM:
                return "Obstacles/Obstacles/Springboard";
            case AGObstacleType.TAXI:
                return "Obstacles/Obstacles/taxi";
            case AGObstacleType.TRAFFIC_CALM_MID:
                return "Obstacles/Obstacles/TrafficCalming_Mid";
            case AGObstacleType.TRAFFIC_CALM_SIDE:
                return "Obstacles/Obstacles/TrafficCalming_Side";
            case AGObstacleType.TRAFFIC_CALM_SIDE_MIRROR:
                return "Obstacles/Obstacles/TrafficCalming_Side_Mirror";
            case AGObstacleType.AMERICAN_FOOTBALLER:
                return "Obstacles/Gran Obstacles/American Footballer";
            case AGObstacleType.BANANA:
                return "Obstacles/Gran Obstacles/Banana Big";
            case AGObstacleType.BURGER:
                return "Obstacles/Gran Obstacles/Burger";
            case AGObstacleType.COFFEE_DEAD:
                return "Obstacles/Gran Obstacles/Coffee Dead";
            case AGObstacleType.COFFEE_WAVING:
                return "Obstacles/Gran Obstacles/Coffee Waving";
            case AGObstacleType.FAT_MAN:
                return "Obstacles/Gran Obstacles/FatMan";
            case AGObstacleType.ROAD_WORKS:
                return "Obstacles/Gran Obstacles/Road Works";
            case AGObstacleType.TREX:
                return "Obstacles/Gran Obstacles/Trex";
            case AGObstacleType.FENCE:
                return "Obstacles/Obstacles/Fence";
            case AGObstacleType.FENCE_JUMP:
                return "Obstacles/Obstacles/Fence_Jump";
            case AGObstacleType.FENCE_DUCK:
                return "Obstacles/Obstacles/Fence_Duck";
            case AGObstacleType.ARROW_DUCK:
                return "Obstacles/Obstacles/Arrow_Duck";
            case AGObstacleType.GRIND_SECTION_LEFT_RIGHT_KERB:
                return "Obstacles/Obstacles/GrindKerbs/GrindLeftToRightKerb";
            case AGObstacleType.GRIND_SECTION_RIGHT_LEFT_KERB:
                return "Obstacles/Obstacles/GrindKerbs/GrindRightToLeftKerb";
            case AGObstacleType.GRIND_SECTION_DOWN_KERB:
                return "Obstacles/Obstacles/GrindKerbs/GrindSectionDownKerb";
            case AGObstacleType.GRIND_SECTION_HIGH_KERB:
                return "Obstacles/Obstacles/GrindKerbs/GrindSectionHighKerb";
            case AGObstacleType.GRIND_SECTION_KERB:
                return "Obstacles/Obstacles/GrindKerbs/GrindSectionKerb";
            case AGObstacleType.GRIND_SECTION_UP_KERB:
                return "Obstacles/Obstacles/GrindKerbs/GrindSectionUpKerb";
            // Any type not listed above loads the bendy bus mesh.
            default:
                return "Obstacles/Obstacles/Buses/Bendy_Bus";
        }
    }

    /// <summary>
    /// Rebuilds the mesh only when one is already in the scene, then flags the tile data as
    /// changed.
    /// </summary>
    public void OnTypeChanged(AGObstacleType type)
    {
        Debug.Log("REObstacleInstance.OnTypeChanged");
        if (this.ObstacleMesh != null)
            this.SetMeshFromType(type);
        this.TileParent.data.IsDirty = true;
    }

    /// <summary>
    /// Nothing in the scene shows this value, so the handler only refreshes widgets and marks the
    /// tile dirty. The sound, speed and activation handlers below do the same.
    /// </summary>
    public void OnAnimationOverrideChanged(AGObstacleDefinition.AnimationType animationType)
    {
        Debug.Log("REObstacleInstance.Onanimationchanged");
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    public void OnHitSoundChanged(AGObstacleDefinition.HitSound hitSound)
    {
        Debug.Log("REObstacleInstance.onhitsoundchanged");
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    public void OnIdleSoundChanged(AGObstacleDefinition.IdleSound idleSound)
    {
        Debug.Log("REObstacleInstance.onidlesoundchanged");
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    /// <summary>
    /// Applies the scale evenly on all axes, so 2 gives (2, 2, 2). Data is not written here.
    /// </summary>
    public void OnScaleChanged(float scale)
    {
        Debug.Log("REObstacleInstance.OnScaleChanged");
        if (this.ObstacleMesh != null)
            this.ObstacleMesh.transform.localScale = Vector3.one * scale;
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    public void OnSpeedChanged(float speed)
    {
        Debug.Log("REObstacleInstance.OnSpeedChanged");
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    public void OnRotationSpeedChanged(float speed)
    {
        Debug.Log("REObstacleInstance.OnRotationSpeedChanged");
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    public void OnActivationDistanceChanged(float distance)
    {
        Debug.Log("REObstacleInstance.OnActivationDistanceChanged");
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    public void OnRotationActivationDistanceChanged(float distance)
    {
        Debug.Log("REObstacleInstance.OnRotationActivationDistanceChanged");
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    /// <summary>
    /// Only the start pose is applied to the main mesh. _Update places the ghost at the end pose.
    /// </summary>
    public void OnPositionsChanged(Vector3 startPos, Vector3 endPos)
    {
        if (this.ObstacleMesh != null)
            this.ObstacleMesh.transform.localPosition = startPos;
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    public void OnRotationsChanged(Vector3 startRot, Vector3 endRot)
    {
        if (this.ObstacleMesh != null)
            this.ObstacleMesh.transform.localRotation = Quaternion.Euler(startRot);
        this._UpdateGUIWidgets();
        this.TileParent.data.IsDirty = true;
    }

    /// <summary>
    /// Adds a wrapper for the new coin set. It is placed in the scene only if the obstacle mesh
    /// exists; otherwise _AddToScene places it later.
    /// </summary>
    public void OnCoinSetCreated(RECoinSetData coin)
    {
        RECoinSetInstance editorCoinSet = new RECoinSetInstance(this, coin);
        this.EditorCoinSets.Add(editorCoinSet);
        if (this.ObstacleMesh != null)
            editorCoinSet._AddToScene(this.ObstacleMesh, coin.Position);
        this.TileParent._SetDirty();
    }

    /// <summary>
    /// Finds the wrapper by data reference, takes it out of the scene and off the data's subscriber
    /// list, and stops at the first match. A coin set that is not found changes nothing.
    /// </summary>
    public void OnCoinSetRemoved(RECoinSetData coin)
    {
        for (int index = 0; index < this.EditorCoinSets.Count; ++index)
        {
            if (this.EditorCoinSets[index].Data == coin)
            {
                this.EditorCoinSets[index]._RemoveFromScene();
                this.EditorCoinSets[index].Data.SubscribedEditorCoinSets.Remove(this.EditorCoinSets[index]);
                this.EditorCoinSets.RemoveAt(index);
                this.TileParent._SetDirty();
                break;
            }
        }
    }

    /// <summary>
    /// Only coin sets are children here; any other object is ignored.
    /// </summary>
    public override void RemoveChild(REBaseInstance obj)
    {
        if (!(obj is RECoinSetInstance))
            return;
        this.RemoveFromTile((RECoinSetInstance) obj);
    }

    /// <summary>
    /// Deferred through the pending-operation queue. The coin set is removed from Data first, then
    /// unselected if it was selected.
    /// </summary>
    public void RemoveFromTile(RECoinSetInstance coin)
    {
        REMain.Instance.PendingGUIOperations.Add(() =>
        {
            this.Data.RemoveCoinSet(coin.Data);
            REMain.Instance.UnselectObjectIfSelected(coin);
        });
    }

    /// <summary>
    /// Obstacles do not duplicate coin sets, so this override is left empty.
    /// </summary>
    public override void Duplicate(RECoinSetData data)
    {
    }

    /// <summary>
    /// With no mesh in the scene, this logs, pauses the editor with Debug.Break and returns null.
    /// Callers that need a parent transform then get nothing.
    /// </summary>
    public override Transform GetCurrentTransform()
    {
        if (this.ObstacleMesh != null)
            return this.ObstacleMesh.transform;
        AVDebug.Log("Bad Transform for REObstacleInstance[" + this.GetHashCode() + "]");
        Debug.Break();
        return null;
    }

    /// <summary>
    /// Draws the tile's overlays first, then a start-to-end path line when the positions differ,
    /// then the bounds box. All lines are raised 0.01 on y so they sit just above coplanar
    /// surfaces.
    /// </summary>
    public override void _OnPostRender()
    {
        this.TileParent._OnPostRender();
        if (this.Data.StartPosition != this.Data.EndPosition)
        {
            RESettings.LineMaterial.SetPass(0);
            GL.Begin(GL.LINES);
            GL.Color(RESettings.LineObstaclePositionColor);
            // Start and end are tile-local, so TransformPoint converts them to world space.
            GL.Vertex(this.TileParent.GetCurrentTransform().TransformPoint(this.Data.StartPosition) + new Vector3(0.0f, 0.01f, 0.0f));
            GL.Vertex(this.TileParent.GetCurrentTransform().TransformPoint(this.Data.EndPosition) + new Vector3(0.0f, 0.01f, 0.0f));
            GL.End();
        }
        Vector3 origin = this._GetWorldPosition() + new Vector3(0.0f, 0.01f, 0.0f);
        // GL.LINES joins vertices in pairs, so the 24 vertices below give the 12 edges of a box.
        // The box is aligned to the world axes and moved to origin, and it does not rotate with
        // the mesh.
        GL.Begin(GL.LINES);
        GL.Color(RESettings.BoundsColor);
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMin.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMin.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMax.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMax.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMin.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMax.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMin.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMax.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMin.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMin.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMax.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMax.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMin.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMax.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMin.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMax.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMin.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMin.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMin.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMin.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMax.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMin.x, this.m_BoundsMax.y, this.m_BoundsMax.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMax.y, this.m_BoundsMin.z));
        GL.Vertex(origin + new Vector3(this.m_BoundsMax.x, this.m_BoundsMax.y, this.m_BoundsMax.z));
        GL.End();
        base._OnPostRender();
    }

    /// <summary>
    /// Keyboard editing of the start and end poses, run once per frame with dt scaling each step.
    /// </summary>
    public override void _Update(float dt)
    {
        Vector3 moveDelta = Vector3.zero;
        if (Input.GetKey(KeyCode.W))
            moveDelta += new Vector3(0.0f, 0.0f, RESettings.ObjectMoveSpeedZ * dt);
        if (Input.GetKey(KeyCode.S))
            moveDelta += new Vector3(0.0f, 0.0f, -RESettings.ObjectMoveSpeedZ * dt);
        if (Input.GetKey(KeyCode.A))
            moveDelta += new Vector3(-RESettings.ObjectMoveSpeedX * dt, 0.0f, 0.0f);
        // D moves the object only without Command or Control, because Command or Control with D
        // duplicates it (see below).
        if (Input.GetKey(KeyCode.D) && !REUtility.CommandControlHeld())
            moveDelta += new Vector3(RESettings.ObjectMoveSpeedX * dt, 0.0f, 0.0f);
        if (Input.GetKey(KeyCode.R))
            moveDelta += new Vector3(0.0f, RESettings.ObjectMoveSpeedY * dt, 0.0f);
        if (Input.GetKey(KeyCode.F))
            moveDelta += new Vector3(0.0f, -RESettings.ObjectMoveSpeedY * dt, 0.0f);
        Vector3 rotateDelta = Vector3.zero;
        if (Input.GetKey(KeyCode.Q))
            rotateDelta += new Vector3(0.0f, -RESettings.ObjectMoveSpeedRot * dt, 0.0f);
        if (Input.GetKey(KeyCode.E))
            rotateDelta += new Vector3(0.0f, RESettings.ObjectMoveSpeedRot * dt, 0.0f);
        // Shift edits only the end pose. Without Shift, equal start and end values move together
        // so the obstacle stays static; otherwise only the start moves. For example, with start
        // and end both at (0,0,5) and a step of +0.5 z, both become (0,0,5.5). With the end at
        // (0,0,10), only the start becomes (0,0,5.5).
        if (REUtility.ShiftHeld())
        {
            this.Data.EndPosition += moveDelta;
            this.Data.EndRotation += rotateDelta;
        }
        else
        {
            if (this.Data.StartPosition == this.Data.EndPosition)
            {
                this.Data.EndPosition += moveDelta;
                this.Data.StartPosition = this.Data.EndPosition;
            }
            else
                this.Data.StartPosition += moveDelta;
            if (this.Data.StartRotation == this.Data.EndRotation)
            {
                this.Data.EndRotation += rotateDelta;
                this.Data.StartRotation = this.Data.EndRotation;
            }
            else
                this.Data.StartRotation += rotateDelta;
        }
        // Comma and Period turn the start by ±90° in yaw once per press. The end turns too only
        // when it matched the start, which is why the check comes before the start is changed.
        if (Input.GetKeyDown(KeyCode.Comma))
        {
            if (this.Data.StartRotation == this.Data.EndRotation)
                this.Data.EndRotation += new Vector3(0.0f, 90f, 0.0f);
            this.Data.StartRotation += new Vector3(0.0f, 90f, 0.0f);
        }
        if (Input.GetKeyDown(KeyCode.Period))
        {
            if (this.Data.StartRotation == this.Data.EndRotation)
                this.Data.EndRotation += new Vector3(0.0f, -90f, 0.0f);
            this.Data.StartRotation += new Vector3(0.0f, -90f, 0.0f);
        }
        // GetKeyDown makes this fire once per press. The tile makes the copy from this Data.
        if (Input.GetKeyDown(KeyCode.D) && REUtility.CommandControlHeld())
            this.TileParent.Duplicate(this.Data);
        // Creates or moves the ghost end mesh while the positions differ. It is parented straight
        // to the tile transform, without ParentObjectToTile's null checks, and gets the basic
        // material with both extra flags set.
        if (this.Data.StartPosition != this.Data.EndPosition)
        {
            if (this.ObstacleEndMesh == null)
            {
                this.ObstacleEndMesh = UnityEngine.Object.Instantiate(Resources.Load(this.GetMeshResourcePathFromType(this.Data.ObsType))) as GameObject;
                this.ObstacleEndMesh.transform.parent = this.TileParent.GetCurrentTransform();
                REMaterialManager.Instance.SetAllChildRenderersBasic(this.ObstacleEndMesh, true, true);
            }
            this.ObstacleEndMesh.transform.localPosition = this.Data.EndPosition;
            this.ObstacleEndMesh.transform.localRotation = Quaternion.Euler(this.Data.EndRotation);
        }
        else if (this.ObstacleEndMesh != null)
            UnityEngine.Object.Destroy(this.ObstacleEndMesh);
        // Left bracket snaps x one lane to the left, stopping at -LaneWidth. For example, with a
        // LaneWidth of 2: x=2 gives 0, x=0 gives -2, x=-2 stays -2, and x=0.5 gives 0. Shift
        // applies this to the end position.
        if (Input.GetKeyDown(KeyCode.LeftBracket))
        {
            if (REUtility.ShiftHeld())
            {
                Vector3 endPosition = this.Data.EndPosition;
                endPosition.x = endPosition.x > 0.0f ? 0.0f : -RESettings.LaneWidth;
                this.Data.EndPosition = endPosition;
            }
            else
            {
                Vector3 startPosition = this.Data.StartPosition;
                startPosition.x = startPosition.x > 0.0f ? 0.0f : -RESettings.LaneWidth;
                // Keeps a locked pair locked by assigning both sides the same snapped value.
                if (this.Data.StartPosition == this.Data.EndPosition)
                    this.Data.StartPosition = this.Data.EndPosition = startPosition;
                else
                    this.Data.StartPosition = startPosition;
            }
        }
        // Everything after this returns early when Right Bracket is not pressed, so any new
        // per-frame logic must go above it.
        if (!Input.GetKeyDown(KeyCode.RightBracket))
            return;
        if (REUtility.ShiftHeld())
        {
            Vector3 endPosition = this.Data.EndPosition;
            // Mirrors the left snap: x<0 gives 0, otherwise LaneWidth. For example, x=-2 gives 0
            // and x=0 gives 2.
            endPosition.x = endPosition.x < 0.0f ? 0.0f : RESettings.LaneWidth;
            this.Data.EndPosition = endPosition;
        }
        else
        {
            Vector3 startPosition = this.Data.StartPosition;
            startPosition.x = startPosition.x < 0.0f ? 0.0f : RESettings.LaneWidth;
            if (this.Data.StartPosition == this.Data.EndPosition)
                this.Data.StartPosition = this.Data.EndPosition = startPosition;
            else
                this.Data.StartPosition = startPosition;
        }
    }
}
