/*
 * Edits a single tile of the level in the editor: a scene mesh chosen by the tile's type, plus the
 * powerups, obstacles, coins, coin sets and coin curves placed on it. The shared RETileData is the
 * model, and this instance subscribes to it; the constructor wraps each stored child in an editor
 * instance. Buttons, renames, moves and removals are queued on
 * REMain.Instance.PendingGUIOperations rather than applied while the GUI is drawing. The
 * On…Created and On…Removed handlers keep the Editor lists and the scene in step with the data.
 * _AddToScene rebuilds the mesh, reparents every child under it and refreshes the per-category
 * poly counts shown in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;
public class RETileInstance : REBaseInstance
{
	/// <summary>
	/// Model shared with every instance listed in data.SubscribedTiles; edits made through it are
	/// seen by all of them.
	/// </summary>
	public RETileData data;
	
	
	#region PARENTING
	/// <summary>
	/// Segment that holds this tile, or null when the tile sits directly in the workspace; it
	/// decides which remove button is shown and which mesh Run and TutorialEnd tiles load.
	/// </summary>
	public RESegmentInstance CurrentParent;
	#endregion
	
	#region EDITOR
	public int IndexOnDraw;
	/// <summary>
	/// Takes the value of IndexOnDraw when the tile's label is clicked in the hierarchy, so it
	/// records which drawn row was picked.
	/// </summary>
	public int SelectedIndex;
	/// <summary>
	/// Built once by the first constructor and shared by all tiles; entry i is the i-th name of
	/// enCellType.
	/// </summary>
	private static GUIContent[] m_TileTypeDropdownContent = null;
	#endregion
	
	#region CHILD CONTAINERS
	/// <summary>
	/// Editor-side mirrors of the data's child lists, one instance per data entry; they are filled
	/// in the constructor and then maintained by the On…Created / On…Removed handlers.
	/// </summary>
	public List<REPowerupInstance> EditorPowerups = new List<REPowerupInstance>();
	public List<REObstacleInstance> EditorObstacles = new List<REObstacleInstance>();
	public List<RECoinInstance> EditorCoins = new List<RECoinInstance>();
	public List<RECoinSetInstance> EditorCoinSets = new List<RECoinSetInstance>();
	public List<RECoinCurveInstance> EditorCoinCurves = new List<RECoinCurveInstance>();
	#endregion
	
	#region RENDERING
	/// <summary>
	/// Instantiated prefab for the current tile type; null whenever the tile is not in the scene,
	/// which the rendering methods check before touching its transform.
	/// </summary>
	public GameObject TileMesh;
	/// <summary>
	/// Parent and local position from the last _AddToScene or _SetPosition; OnTileTypeChanged
	/// reuses them to rebuild the mesh in the same place.
	/// </summary>
	private GameObject m_Parent;
	private Vector3 m_Position;
	#endregion
	
	#region USER INTERFACE
	private GUIPopup m_TypeDropDown = new GUIPopup();
	/// <summary>
	/// One-shot request to select the next child created on this tile; On…Created handlers read it
	/// and always reset it to false.
	/// </summary>
	private bool m_SelectNextCreatedObject = false;
	/// <summary>
	/// Static, so every tile inspector uses the same area; it changes only through
	/// UpdateInspectorRect.
	/// </summary>
	private static Rect m_InspectorWindowRect;
	#endregion
	
	#region OTHER
	/// <summary>
	/// Poly totals per category for the inspector, rebuilt from scratch by UpdatePolyCounts.
	/// </summary>
	private Dictionary<string, int> m_PolyCounts = new Dictionary<string, int>();
	#endregion
	
	public RETileInstance(RETileData tileData)
	{
		data = tileData;
		// Registering here means removing the tile later must also take it out of SubscribedTiles,
		// which both remove operations do.
		data.SubscribedTiles.Add(this);
		if(m_TileTypeDropdownContent == null)
		{
			// Enum.GetNames returns names ordered by value; the dropdown index is later cast
			// straight to enCellType, so each member's value must equal its position.
			string[] names = System.Enum.GetNames(typeof(enCellType));
			m_TileTypeDropdownContent = new GUIContent[names.Length];
			for(int i = 0; i < names.Length; i++)
			{
				m_TileTypeDropdownContent[i] = new GUIContent(names[i]);
			}
		}
		
		// Wrap each child already stored in the data so the hierarchy and scene show them from the
		// start.
		for(int i = 0; i < data.CoinData.Count; i++)
		{
			EditorCoins.Add(new RECoinInstance(this, data.CoinData[i]));
		}
		for(int i = 0; i < data.Obstacles.Count; i++)
		{
			EditorObstacles.Add(new REObstacleInstance(this, data.Obstacles[i]));
		}
		for(int i = 0; i < data.Powerups.Count; i++)
		{
			EditorPowerups.Add(new REPowerupInstance(this, data.Powerups[i]));
		}
		for(int i = 0; i < data.CoinSetData.Count; i++)
		{
			EditorCoinSets.Add(new RECoinSetInstance(this, data.CoinSetData[i]));
		}
		for(int i = 0; i < data.CoinCurveData.Count; i++)
		{
			EditorCoinCurves.Add(new RECoinCurveInstance(this, data.CoinCurveData[i]));
		}
		// Sets the type dropdown to the stored data.Type before the first draw.
		_UpdateGUIWidgets();
	}

    #region REBaseInstance Overrides
    public override void _DrawGUIInHierarchy(int level)
    {
        GUILayout.BeginHorizontal();
        // Indents the row by one tab per nesting level; for example, level 2 with a tab size of 10
        // gives 20 pixels.
        GUILayout.Space(RESettings.HeirarchyTabSize * level);
        if(GUILayout.Button(_Expanded ? "-" : "+", GUILayout.Width(20), GUILayout.Height(20)))
        {
            _Expanded = !_Expanded;
        }
        if(_Selected)
        {
            REUtility.Label(_GetHeirarchyName(), RESettings.LabelSelectedStyle);
        }
        else
        {
            REUtility.Label(_GetHeirarchyName());
        }
        
        // The callback fires when the mouse goes down on the label just drawn, selecting this tile
        // and recording its drawn row.
        REUtility.CheckLastGUIObjectMouseDown(() => 
            {
                SelectedIndex = IndexOnDraw;
                _OnClickedInHeirarchy();
            });

        GUILayout.EndHorizontal();
        // Children are drawn after the row is closed, one level deeper, and only if the tile is
        // expanded.
        _DrawExpandedGUI(level + 1);
    }

    public override void _DrawExpandedGUI(int level)
    {
        if (_Expanded)
        {
            // Draw order is powerups, obstacles, coins, coin sets, then coin curves; all of them
            // share the same indent level.
            if (EditorPowerups != null)
            {
                for (int i = 0; i < EditorPowerups.Count; i++)
                {
                    EditorPowerups[i]._DrawGUIInHierarchy(level);
                }
            }
            if (EditorObstacles != null)
            {
                for (int i = 0; i < EditorObstacles.Count; i++)
                {
                    EditorObstacles[i]._DrawGUIInHierarchy(level);
                }
            }
            if (EditorCoins != null)
            {
                for (int i = 0; i < EditorCoins.Count; i++)
                {
                    EditorCoins[i]._DrawGUIInHierarchy(level);
                }
            }
            if (EditorCoinSets != null)
            {
                for (int i = 0; i < EditorCoinSets.Count; i++)
                {
                    EditorCoinSets[i]._DrawGUIInHierarchy(level);
                }
            }
            if (EditorCoinCurves != null)
            {
				for (int i = 0; i < EditorCoinCurves.Count; ++i)
                {
                    EditorCoinCurves[i]._DrawGUIInHierarchy(level);
                }
            }
		}
    }
    
    public override bool _DrawInspectorWindow()
    {
        // Header goes above the boxed area; everything after it is laid out inside
        // m_InspectorWindowRect with its own scroll position.
        _DrawInspectorHeader("Tile Inspector");

        // Draw tile inspector window.
        GUILayout.BeginArea(m_InspectorWindowRect, GUI.skin.box);
        _InspectorScrollVector = GUILayout.BeginScrollView(_InspectorScrollVector);

        // Name
        DrawNameWidget();
        GUILayout.Space(16);

        // Poly Count Breakdown
        foreach (string key in m_PolyCounts.Keys)
        {
            REUtility.Label(key + ": " + m_PolyCounts[key]);
        }
        GUILayout.Space(16);

        // Tile Type
        DrawTypeDropdownWidget();
        GUILayout.Space(16);
        
        // Add Powerups/Obstacles/Coins Buttons
        DrawButtonsWidget();
        
        // End scroll view.
        GUILayout.EndScrollView();

        // End inspector area.
        GUILayout.EndArea();
        // Tells the caller whether the mouse is currently over the inspector area.
        return m_InspectorWindowRect.Contains(Event.current.mousePosition);
    }

    void DrawNameWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label(data.Name);
        // Total of the tile mesh and all child polys, recomputed every draw.
        REUtility.Label("Polys: " + _GetPolyCountIncludingChildren());
        if (GUILayout.Button("Rename"))
        {
            // The rename window is opened from the pending queue instead of in the middle of this
            // GUI pass; the dialog learns it is renaming a tile and gets the current name.
            REMain.Instance.PendingGUIOperations.Add(
                () =>
                {
                    RunEdit.RenameDialog dialog = RunEdit.RenameDialog.GetWindow<RunEdit.RenameDialog>();
                    dialog.IsTile = true;
                    dialog.OriginalName = data.Name;
                    dialog.Open();
                }
            );
        }
        GUILayout.EndHorizontal();
    }

    void DrawTypeDropdownWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label("Type:");
        // data.Type is reassigned from the popup on every draw, so the dropdown is the live source
        // of the tile type; the index is cast using the enum-order rule from the constructor.
        data.Type = (enCellType)m_TypeDropDown.List(new Rect(0, 0, 100, 16), m_TileTypeDropdownContent, GUI.skin.box, GUI.skin.button);
        GUILayout.EndHorizontal();
    }

    void DrawButtonsWidget()
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("+ Powerup"))
        {
            REMain.Instance.PendingGUIOperations.Add(
                () =>
                {
                    // Shift is tested when the queued operation runs, not at the click; if held,
                    // the child created next gets selected.
                    if (REUtility.ShiftHeld())
                    {
                        m_SelectNextCreatedObject = true;
                    }
                    data.CreateNewPowerup();
                }
            );
        }
        if (GUILayout.Button("+ Obstacle"))
        {
            REMain.Instance.PendingGUIOperations.Add(
                () =>
                {
                    if (REUtility.ShiftHeld())
                    {
                        m_SelectNextCreatedObject = true;
                    }
                    data.CreateNewObstacle();
                }
            );
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("+ Coin Set"))
        {
            REMain.Instance.PendingGUIOperations.Add(
                () =>
                {
                    if (REUtility.ShiftHeld())
                    {
                        m_SelectNextCreatedObject = true;
                    }
                    data.CreateNewCoinSet();
                }
            );
        }
        if (GUILayout.Button("+ Coin Curve"))
        {
            REMain.Instance.PendingGUIOperations.Add(
                () =>
                {
                    if (REUtility.ShiftHeld())
                    {
                        m_SelectNextCreatedObject = true;
                    }
                    data.CreateNewCoinCurve();
                }
            );
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(16);
        // The && short-circuits, so the move buttons are only drawn when the tile belongs to a
        // segment.
        if (CurrentParent != null && GUILayout.Button("Move Up List"))
        {
            MoveUpParentSegmentList(CurrentParent);
        }
        if (CurrentParent != null && GUILayout.Button("Move Down List"))
        {
            MoveDownParentSegmentList(CurrentParent);
        }
        GUILayout.Space(32);
        // A tile in a segment can only be removed from that segment; a tile with no parent is
        // removed from the workspace instead.
        if (CurrentParent != null)
        {
            if (GUILayout.Button("Remove Tile From Segment"))
            {
                RemoveFromParentSegment(CurrentParent);
            }
        }
        else if (GUILayout.Button("Remove Tile From Workspace"))
        {
            RemoveFromWorkspace();
        }
    }

    public override void _OnScreenSizeChanged()
    {
        // This is the only place the shared inspector rect is recomputed.
        UpdateInspectorRect();
    }
    private void UpdateInspectorRect()
    {
        // Anchors the area to the bottom of the screen, left of the hierarchy column. For example,
        // a 1920x1080 screen, hierarchy and inspector widths of 300, inspector height 400 and
        // header 20 give x=1320, y=700, width 300 and height 380, so the bottom edge lands exactly
        // at 1080.
        m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
    }

    public override string _GetHeirarchyName()
    {
        return data.Name;
    }
    public override void _UpdateGUIWidgets()
    {
        // Syncs the popup's selection to the stored type so the dropdown does not write back a
        // stale index on the next draw.
        m_TypeDropDown.SetSelectedItemIndex((int)data.Type);
        base._UpdateGUIWidgets();
    }
    /// <summary>
    /// Sums the tile mesh's own count and every child in all five lists; a null list is simply
    /// skipped.
    /// </summary>
    public override int _GetPolyCountIncludingChildren()
    {
        int polys = _PolyCount;
        if (EditorPowerups != null)
        {
            for (int i = 0; i < EditorPowerups.Count; i++)
            {
                polys += EditorPowerups[i]._PolyCount;
            }
        }
        if (EditorObstacles != null)
        {
            for (int i = 0; i < EditorObstacles.Count; i++)
            {
                polys += EditorObstacles[i]._PolyCount;
            }
        }
        if (EditorCoins != null)
        {
            for (int i = 0; i < EditorCoins.Count; i++)
            {
                polys += EditorCoins[i]._PolyCount;
            }
        }
        if (EditorCoinSets != null)
        {
            for (int i = 0; i < EditorCoinSets.Count; i++)
            {
                polys += EditorCoinSets[i]._PolyCount;
            }
        }
        if (EditorCoinCurves != null)
        {
			for (int i = 0; i < EditorCoinCurves.Count; ++i)
            {
                polys += EditorCoinCurves[i]._PolyCount;
            }
        }
        return polys;
    }
    /// <summary>
    /// Each category starts from zero on every call: scenery is the tile mesh, "Coins" merges coin
    /// sets and curves, obstacles are grouped under their ObsType name, and powerups share one key.
    /// For example, two obstacles of the same type with 100 and 150 polys give a single entry of
    /// 250.
    /// </summary>
    public void UpdatePolyCounts()
    {
        m_PolyCounts = new Dictionary<string, int>();

        SetDictValue(m_PolyCounts, "Scenery", _PolyCount);
        for (int i = 0; i < EditorCoinSets.Count; i++)
        {
            AddToDictValue(m_PolyCounts, "Coins", EditorCoinSets[i]._PolyCount);
        }
        for (int i = 0; i < EditorCoinCurves.Count; ++i)
        {
            AddToDictValue(m_PolyCounts, "Coins", EditorCoinCurves[i]._PolyCount);
        }
        for (int i = 0; i < EditorObstacles.Count; i++)
        {
            AddToDictValue(m_PolyCounts, EditorObstacles[i].Data.ObsType.ToString(), EditorObstacles[i]._PolyCount);
        }
        for (int i = 0; i < EditorPowerups.Count; i++)
        {
            AddToDictValue(m_PolyCounts, "Powerups", EditorPowerups[i]._PolyCount);
        }
    }
    private void AddToDictValue(Dictionary<string, int> dict, string key, int val)
    {
        // Adds onto an existing total, or onto 0 when the key is new.
        SetDictValue(dict, key, (dict.ContainsKey(key) ? dict[key] : 0) + val);
    }
    /// <summary>
    /// Inserts the key if it is missing and overwrites it otherwise, so repeated keys never throw.
    /// </summary>
    private void SetDictValue(Dictionary<string, int> dict, string key, int val)
    {
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, val);
        }
        else
        {
            dict[key] = val;
        }
    }

    public override void _OnClickedInHeirarchy()
    {
        base._OnClickedInHeirarchy();
    }
    public override void _OnLostFocusInHeirarchy()
    {
        base._OnLostFocusInHeirarchy();
    }
	/// <summary>
	/// Reordering happens in the parent segment and is deferred through the pending queue like the
	/// other edits.
	/// </summary>
	private void MoveUpParentSegmentList(RESegmentInstance parent)
    {
        REMain.Instance.PendingGUIOperations.Add(() => { parent.MoveTileUpList(this); });
    }
    private void MoveDownParentSegmentList(RESegmentInstance parent)
    {
        REMain.Instance.PendingGUIOperations.Add(() => { parent.MoveTileDownList(this); });
    }
    private void RemoveFromParentSegment(RESegmentInstance parent)
    {
        REMain.Instance.PendingGUIOperations.Add(() =>
        {
            // Unsubscribe first so the data no longer reports changes to an instance that is being
            // dropped.
            data.SubscribedTiles.Remove(this);
            parent.RemoveTileFromList(this);
        });
    }
    private void RemoveFromWorkspace()
    {
        REMain.Instance.PendingGUIOperations.Add(() => 
                     {
            data.SubscribedTiles.Remove(this);
            REMain.Instance.RemoveFromWorkspace(this);
        });
    }
    public override void _AddToScene(GameObject parent, Vector3 position)
    {
        // Stored before the mesh is built because SetMeshFromType parents the new mesh to
        // m_Parent.
        m_Parent = parent;
        // This must come before positioning and before adding children: _SetPosition only moves an
        // existing mesh, and each child is parented under TileMesh.
        SetMeshFromType(data.Type);
        _SetPosition(position);
        // Rebuilding the mesh destroys the previous GameObject along with its children, so every
        // child is placed again, under the new mesh, at its own stored position.
        for (int i = 0; i < EditorCoins.Count; i++)
        {
            EditorCoins[i]._AddToScene(TileMesh, EditorCoins[i].Data.Position);
        }
        for (int i = 0; i < EditorObstacles.Count; i++)
        {
            EditorObstacles[i]._AddToScene(TileMesh, EditorObstacles[i].Data.StartPosition);
        }
        for (int i = 0; i < EditorPowerups.Count; i++)
        {
            EditorPowerups[i]._AddToScene(TileMesh, EditorPowerups[i].Data.Position);
        }
        for (int i = 0; i < EditorCoinSets.Count; i++)
        {
            EditorCoinSets[i]._AddToScene(TileMesh, EditorCoinSets[i].Data.Position);
        }
        for (int i = 0; i < EditorCoinCurves.Count; ++i)
        {
            EditorCoinCurves[i]._AddToScene(TileMesh, EditorCoinCurves[i].Data.Position);
        }

        // Runs after the children are added, so their poly counts are included in the breakdown.
        UpdatePolyCounts();

        base._AddToScene(parent, position);
    }
    private void SetMeshFromType(enCellType type)
	{
        // Destroys any current mesh and clears TileMesh, so a fresh prefab for the given type is
        // loaded every time.
        _RemoveFromScene();
        if (TileMesh == null)
        {
            // Loads the prefab at the path for this type, then gives it basic materials, mesh
            // colliders, mouse selectors linked back to this tile, and a stored triangle count.
            TileMesh = GameObject.Instantiate(Resources.Load(GetResourcePathFromType(type))) as GameObject;
            REMaterialManager.Instance.SetAllChildRenderersBasic(TileMesh);
            REUtility.ApplyMeshCollidersToGameObject(TileMesh);
            REUtility.ApplyMouseSelectorsToGameObject(TileMesh, this);
            _PolyCount = REUtility.CalculateObjectTriangleCount(TileMesh);
        }
        if (m_Parent != null)
        {
            GetCurrentTransform().parent = m_Parent.transform;
        }
	}
    private string GetResourcePathFromType(enCellType type)
    {
        switch (type)
        {
            case enCellType.Run:
                // Run and TutorialEnd tiles pick their mesh by the parent segment's location, so
                // CurrentParent must be set before the tile is added to get the location-specific
                // mesh; with no parent, the other path is used.
                if(CurrentParent!=null && CurrentParent.SegmentLocation==SegmentSpawnLoc.Park)
                    return "Env/Park/Park_Pavement";
                else
                    return "Env/NewYork/BMX_Tile_Straight";
            case enCellType.TutorialEnd:
                if (CurrentParent != null && CurrentParent.SegmentLocation == SegmentSpawnLoc.Park)
                    return "Env/Park/Park_Pavement";
                else
                    return "Env/NewYork/BMX_Tile_Straight";
            case enCellType.Hill_Down:
                return "Env/NewYork/BMX_Tile_Hill";
            case enCellType.Mega_Ramp:
                return "Env/NewYork/BMX_Tile_Ramp";
            case enCellType.Half_Pipe:
                return "Env/NewYork/BMX_Tile_Halfpipe";
            case enCellType.Half_Pipe_End:
                return "Env/NewYork/BMX_Tile_HalfpipeEnd";
            case enCellType.Mega_Ramp_Start:
                return "Env/NewYork/BMX_Tile_Ramp_Start";
            case enCellType.Bridge:
                return "Env/NewYork/Bridges/BMX_Tile_Bridge";
            case enCellType.Bridge_Left_Lane:
                return "Env/NewYork/Bridges/BMX_Tile_Bridge_1_Lane_Left";
            case enCellType.Bridge_Middle_Lane:
                return "Env/NewYork/Bridges/BMX_Tile_Bridge_1_Lane_Middle";
            case enCellType.Bridge_Right_Lane:
                return "Env/NewYork/Bridges/BMX_Tile_Bridge_1_Lane_Right";
            case enCellType.Bridge_Two_Lane:
                return "Env/NewYork/Bridges/BMX_Tile_Bridge_2_Lanes";
            case enCellType.Tunnel:
                return "Env/NewYork/Tunnel/BMX_Tile_Tunnel_1";
            case enCellType.Tunnel_Start:
                return "Env/NewYork/Tunnel/BMX_Tile_Tunnel_Start_1";
            case enCellType.RoadBridge:
                return "Env/NewYork/Bridges/BMX_Tile_Roadbridge";
            case enCellType.Broken_Bridge:
                return "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge";
            case enCellType.Broken_Bridge_Left:
                return "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge_Left";
            case enCellType.Broken_Bridge_Center:
                return "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge_Center";
            case enCellType.Broken_Bridge_Right:
                return "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge_Right";
			case enCellType.Park_Gate:
				return "Env/NewYork/BMX_Tile_City2Park";
			case enCellType.City_Bridge_Start:
				return "Env/NewYork/Bridges/BMX_Tile_Roadbridge_City2Bridge";
			case enCellType.City_Bridge_End:
				return "Env/NewYork/Bridges/BMX_Tile_Roadbridge_Bridge2City";
			case enCellType.Underpass_Start:
				return "Env/NewYork/Underpass/BMX_Tile_Underpass_City_Start";
			case enCellType.Underpass_Tile:
				return "Env/NewYork/Underpass/BMX_Tile_Underpass";
			case enCellType.City_Underpass_End:
				return "Env/NewYork/Underpass/BMX_Tile_Underpass_City_End";
			case enCellType.Park_Underpass_End:
				return "Env/Park/Underpass/BMX_Tile_Underpass_Park_End";
			case enCellType.Small_Bridge:
				return "Env/Park/Park_Grass_Bridge";
			// Any type not listed above loads this path.
			default:
				return "Env/Park/Underpass/BMX_Tile_Underpass_Park_End";
        }
    }
	
    public override void _SetPosition(Vector3 position)
    {
        // The position is remembered even without a mesh, so a later _AddToScene or type change
        // puts the mesh in the right place.
        m_Position = position;
		if(TileMesh != null)
			GetCurrentTransform().localPosition = m_Position;
        base._SetPosition(position);
    }
    public override void _RemoveFromScene()
    {
        if (TileMesh != null)
        {
            // Unity's Destroy also removes every child object parented under the mesh.
            GameObject.Destroy(TileMesh);
            TileMesh = null;
        }
        base._RemoveFromScene();
    }
    public override void _RefreshPositions()
    {
        base._RefreshPositions();
    }
    /// <summary>
    /// Returns the world position of the mesh, or the origin when the tile is not in the scene.
    /// </summary>
    public override Vector3 _GetWorldPosition()
    {
        if (TileMesh != null)
        {
            return GetCurrentTransform().position;
        }
        return Vector3.zero;
    }
	public override void _OnPostRender ()
	{
        if (TileMesh == null)
        {
            return;
        }
        // Grid corner sits 19.995 units back in x and z from the mesh's world position and 0.01
        // above the stored y, so the lines cover a 39.99-unit square around the tile centre just
        // above its surface.
        Vector3 origin = new Vector3(GetCurrentTransform().position.x - 19.995f, m_Position.y + .01f, GetCurrentTransform().position.z - 19.995f);
        RESettings.LineMaterial.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(RESettings.GridColor);
        // Each step draws one line along z and one along x. With a Gridstep of 10, f takes 0, 10,
        // 20 and 30, giving four lines each way, with no line at the far edge. Gridstep must be
        // positive or the loop does not end.
        for (float f = 0f; f < 39.99f; f += RESettings.Gridstep)
        {
            GL.Vertex3(origin.x + f, origin.y, origin.z);
            GL.Vertex3(origin.x + f, origin.y, origin.z + 39.99f);
            GL.Vertex3(origin.x, origin.y, origin.z + f);
            GL.Vertex3(origin.x + 39.99f, origin.y, origin.z + f);
        }
        GL.End();
		
		base._OnPostRender ();
	}
    /// <summary>
    /// Logs and pauses the editor's play mode when there is no mesh, then returns null; the callers
    /// in this class check TileMesh first, except SetMeshFromType, which has just created it.
    /// </summary>
    public override Transform GetCurrentTransform()
    {
        if (TileMesh != null)
        {
            return TileMesh.transform;
        }
        AVDebug.Log("Bad Transform for RETileInstance[" + GetHashCode() + "]");
        Debug.Break();
        return null;
    }

    #endregion

    #region REPowerupInstance Events
    /// <summary>
    /// Expands this tile so the new child's row shows, and selects the child only while the
    /// CreateAndSelectModifier key is down.
    /// </summary>
    private void SelectChildObject(REBaseInstance newObj)
    {
        if (!_Expanded)
        {
            _Expanded = true;
        }
        if (Input.GetKey(RESettings.CreateAndSelectModifier))
        {
            newObj._OnClickedInHeirarchy();
        }
    }

    /// <summary>
    /// Routes removal to the overload matching the child's runtime type; any other type is ignored.
    /// </summary>
    public override void RemoveChild(REBaseInstance obj)
    {
        if(obj is REPowerupInstance)
        {
            RemoveFromTile((REPowerupInstance)obj);
        }
        else if (obj is REObstacleInstance)
        {
            RemoveFromTile((REObstacleInstance)obj);
        }
        else if (obj is RECoinInstance)
        {
            RemoveFromTile((RECoinInstance)obj);
        }
        else if (obj is RECoinSetInstance)
        {
            RemoveFromTile((RECoinSetInstance)obj);
        }
        else if (obj is RECoinCurveInstance)
        {
            RemoveFromTile((RECoinCurveInstance)obj);
        }
    }

    public void RemoveFromTile(REPowerupInstance powerup)
    {
        // Only the data and the selection change here; the Editor list entry and its scene object
        // are dropped later in the matching On…Removed handler.
        REMain.Instance.PendingGUIOperations.Add(() =>
        {
            data.RemovePowerup(powerup.Data);
            REMain.Instance.UnselectObjectIfSelected(powerup);
        });
    }
    public void RemoveFromTile(REObstacleInstance obstacle)
    {
        REMain.Instance.PendingGUIOperations.Add(() =>
        {
            data.RemoveObstacle(obstacle.Data);
            REMain.Instance.UnselectObjectIfSelected(obstacle);
        });
    }
    public void RemoveFromTile(RECoinInstance coin)
    {
        REMain.Instance.PendingGUIOperations.Add(() =>
        {
            data.RemoveCoin(coin.Data);
            REMain.Instance.UnselectObjectIfSelected(coin);
        });
    }
    public void RemoveFromTile(RECoinSetInstance coin)
    {
        REMain.Instance.PendingGUIOperations.Add(() =>
        {
            data.RemoveCoinSet(coin.Data);
            REMain.Instance.UnselectObjectIfSelected(coin);
        });
    }
    public void RemoveFromTile(RECoinCurveInstance coin)
    {
        REMain.Instance.PendingGUIOperations.Add(() =>
        {
            data.RemoveCoinCurve(coin.Data);
            REMain.Instance.UnselectObjectIfSelected(coin);
        });
    }

    /// <summary>
    /// The Duplicate overloads always request selection of the copy, unlike the add buttons, which
    /// do so only with shift held; the copy is created through the data, not added here.
    /// </summary>
    public void Duplicate(REObstacleData obsData)
    {
        m_SelectNextCreatedObject = true;
        data.DuplicateObstacle(obsData);
    }
    public void Duplicate(RECoinData coinData)
    {
        m_SelectNextCreatedObject = true;
        data.DuplicateCoin(coinData);
    }
    public void Duplicate(RECoinSetData coinData)
    {
        m_SelectNextCreatedObject = true;
        data.DuplicateCoinSet(coinData);
    }
    public void Duplicate(RECoinCurveData coinData)
    {
        m_SelectNextCreatedObject = true;
        data.DuplicateCoinCurve(coinData);
    }
    public void Duplicate(REPowerupData powData)
    {
        m_SelectNextCreatedObject = true;
        data.DuplicatePowerup(powData);
    }

    /// <summary>
    /// A new data coin gets an editor instance; it goes into the scene only if the tile mesh
    /// exists, and is otherwise placed by the next _AddToScene.
    /// </summary>
    public void OnCoinCreated(RECoinData coin)
    {
        RECoinInstance editorCoin = new RECoinInstance(this, coin);
        EditorCoins.Add(editorCoin);
        if (TileMesh != null)
        {
            editorCoin._AddToScene(TileMesh, coin.Position);
        }

        if (m_SelectNextCreatedObject)
        {
            SelectChildObject(editorCoin);
        }
        // Reset even when unused, so a selection request never carries over to a later creation.
        m_SelectNextCreatedObject = false;
    }
    public void OnCoinRemoved(RECoinData coin)
    {
        // Finds the instance by reference to its data, removes it from the scene, unsubscribes it
        // and stops at the first match.
        for (int i = 0; i < EditorCoins.Count; i++)
        {
            if (EditorCoins[i].Data == coin)
            {
                EditorCoins[i]._RemoveFromScene();
                EditorCoins[i].Data.SubscribedEditorCoins.Remove(EditorCoins[i]);
                EditorCoins.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Same pattern as OnCoinCreated, for coin sets.
    /// </summary>
    public void OnCoinSetCreated(RECoinSetData coin)
    {
        RECoinSetInstance editorCoinSet = new RECoinSetInstance(this, coin);
        EditorCoinSets.Add(editorCoinSet);
        if (TileMesh != null)
        {
            editorCoinSet._AddToScene(TileMesh, coin.Position);
        }

        if (m_SelectNextCreatedObject)
        {
            SelectChildObject(editorCoinSet);
        }
        m_SelectNextCreatedObject = false;
    }
    /// <summary>
    /// Same lookup-and-unsubscribe pattern as OnCoinRemoved, for coin sets.
    /// </summary>
    public void OnCoinSetRemoved(RECoinSetData coin)
    {
        for (int i = 0; i < EditorCoinSets.Count; i++)
        {
            if (EditorCoinSets[i].Data == coin)
            {
                EditorCoinSets[i]._RemoveFromScene();
                EditorCoinSets[i].Data.SubscribedEditorCoinSets.Remove(EditorCoinSets[i]);
                EditorCoinSets.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// Same pattern as OnCoinCreated, for coin curves.
    /// </summary>
    public void OnCoinCurveCreated(RECoinCurveData coin)
    {
        RECoinCurveInstance editorCoinCurve = new RECoinCurveInstance(this, coin);
        EditorCoinCurves.Add(editorCoinCurve);
        if (TileMesh != null)
        {
            editorCoinCurve._AddToScene(TileMesh, coin.Position);
        }

        if (m_SelectNextCreatedObject)
        {
            SelectChildObject(editorCoinCurve);
        }
        m_SelectNextCreatedObject = false;
    }
    /// <summary>
    /// Removes the first coin curve instance whose Data is the given object, taking it out of the
    /// scene and off that data's subscriber list.
    /// </summary>
    public void OnCoinCurveRemoved(RECoinCurveData coin)
    {
        for (int i = 0; i < EditorCoinCurves.Count; i++)
        {
            if (EditorCoinCurves[i].Data == coin)
            {
                EditorCoinCurves[i]._RemoveFromScene();
                EditorCoinCurves[i].Data.SubscribedEditorCoinSets.Remove(EditorCoinCurves[i]);
                EditorCoinCurves.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// Same pattern as OnCoinCreated, for powerups.
    /// </summary>
    public void OnPowerupCreated(REPowerupData pow)
    {
        REPowerupInstance powerup = new REPowerupInstance(this, pow);
        EditorPowerups.Add(powerup);
        if (TileMesh != null)
        {
            powerup._AddToScene(TileMesh, pow.Position);
        }

        if (m_SelectNextCreatedObject)
        {
            SelectChildObject(powerup);
        }
        m_SelectNextCreatedObject = false;
    }
    /// <summary>
    /// Same lookup-and-unsubscribe pattern as OnCoinRemoved, for powerups.
    /// </summary>
    public void OnPowerupRemoved(REPowerupData pow)
    {
        for (int i = 0; i < EditorPowerups.Count; i++)
        {
            if (EditorPowerups[i].Data == pow)
            {
                EditorPowerups[i]._RemoveFromScene();
                EditorPowerups[i].Data.SubscribedPowerups.Remove(EditorPowerups[i]);
                EditorPowerups.RemoveAt(i);
                break;
            }
        }

    }
    /// <summary>
    /// Obstacles are placed at their StartPosition instead of a Position.
    /// </summary>
    public void OnObstacleCreated(REObstacleData obs)
    {
        REObstacleInstance obstacle = new REObstacleInstance(this, obs);
        EditorObstacles.Add(obstacle);
        if (TileMesh != null)
        {
            obstacle._AddToScene(TileMesh, obs.StartPosition);
        }

        if (m_SelectNextCreatedObject)
        {
            SelectChildObject(obstacle);
        }
        m_SelectNextCreatedObject = false;
    }
    /// <summary>
    /// Same lookup-and-unsubscribe pattern as OnCoinRemoved, for obstacles.
    /// </summary>
    public void OnObstacleRemoved(REObstacleData obs)
    {
        for (int i = 0; i < EditorObstacles.Count; i++)
        {
            if (EditorObstacles[i].Data == obs)
            {
                EditorObstacles[i]._RemoveFromScene();
                EditorObstacles[i].Data.SubscribedObstacles.Remove(EditorObstacles[i]);
                EditorObstacles.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// The argument is not read; the mesh is rebuilt from data.Type at the stored parent and
    /// position, then the parent segment refreshes its positions around the new mesh.
    /// </summary>
    public void OnTileTypeChanged(enCellType type)
    {
        _UpdateGUIWidgets();
        _AddToScene(m_Parent, m_Position);
        if (CurrentParent != null)
        {
            CurrentParent._RefreshPositions();
        }
    }
    #endregion

    /// <summary>
    /// Marks the shared tile data dirty, which affects every instance subscribed to it.
    /// </summary>
    public override void _SetDirty()
    {
        data.IsDirty = true;
    }
}
