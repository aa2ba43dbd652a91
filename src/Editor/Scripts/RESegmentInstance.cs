/*
 * Represents one segment: an ordered list of tiles laid out along z at `CellSpacing` per index
 * under a shared `RenderParent` GameObject. It draws the segment's row and its expandable tile
 * children in the hierarchy. Its inspector edits spawn location, min/max spawn distance and the
 * editor-only flag, and shows poly counts per tile. Setters for spawn settings and the mutators
 * for the tile list raise `IsDirty`. `ConstructJSONString` serialises the settings plus the tile
 * names, in list order.
 */
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;
using RunEdit;

public class RESegmentInstance : REBaseInstance
{
    private string m_PreviousName;
    private string m_Name;
    private float m_MinSpawn;
    private float m_MaxSpawn;
    private int m_MaxPolyCount;
    private bool m_ShouldTest;
    public bool m_NameChanged;
    public bool m_IsEditorDevVersion;
    private SegmentSpawnLoc m_SegmentLocation;
    /// <summary>
    /// List order is layout order: index i sits at z = `CellSpacing` × i, and is reordered by the
    /// move methods.
    /// </summary>
    public List<RETileInstance> m_Tiles = new List<RETileInstance>();
    /// <summary>
    /// Created lazily in `_AddToScene` and destroyed in `_RemoveFromScene`; every tile is added
    /// under it.
    /// </summary>
    public GameObject RenderParent;
    
	private static GUIContent[] m_LocationDropdownContent;
	/// <summary>
	/// Starts true, so a newly built segment counts as changed.
	/// </summary>
	private bool m_IsDirty = true;
	private GUIPopup m_TypeDropDown = new GUIPopup();
	private string m_MinSpawnStr = "0";
	private string m_MaxSpawnStr = "0";

    public RESegmentInstance() : base()
    {
	    if (m_LocationDropdownContent == null)
		{
			string[] locationNames = Enum.GetNames(typeof(SegmentSpawnLoc));
			m_LocationDropdownContent = new GUIContent[locationNames.Length];
			
			for (int i = 0; i < locationNames.Length; i++)
			{
				m_LocationDropdownContent[i] = new GUIContent(locationNames[i]);
			}
		}
	    
        // Fills the text fields from the initial values, so they start as the current min and max
        // instead of empty.
        this._UpdateGUIWidgets();
    }
    
	public string Name { get { return this.m_Name; } set { if (this.m_Name != value) { this.m_Name = value; } } }
	public float MinSpawn { get { return this.m_MinSpawn; } set { if (this.m_MinSpawn != value) { this.m_MinSpawn = value; this.IsDirty = true; } } }
	public float MaxSpawn { get { return this.m_MaxSpawn; } set { if (this.m_MaxSpawn != value) { this.m_MaxSpawn = value; this.IsDirty = true; } } }
	public int MaxPolyCount { get { return this.m_MaxPolyCount; } set { if (this.m_MaxPolyCount != value) { this.m_MaxPolyCount = value; this.IsDirty = true; } } }
	public bool ShouldTest { get { return this.m_ShouldTest; } set { if (this.m_ShouldTest != value) { this.m_ShouldTest = value; this.IsDirty = true; } } }
	public bool IsDirty { get { return this.m_IsDirty; } set { if (this.m_IsDirty != value) { this.m_IsDirty = value; } } }
	
	public SegmentSpawnLoc SegmentLocation
	{
	    get { return this.m_SegmentLocation; }
	    set
	    {
	        if (this.m_SegmentLocation != value)
	        {
	            this.m_SegmentLocation = value;
	            this.IsDirty = true;
	            
	            // When the segment is in the scene, a location change re-adds every tile under
	            // `RenderParent` at its spaced z position.
	            if (this.RenderParent != null)
	            {
                    for (int i = 0; i < this.m_Tiles.Count; i++)
        			{
        				this.m_Tiles[i].CurrentParent = this;
        				this.m_Tiles[i]._AddToScene(this.RenderParent, new Vector3(0, 0, GameConstants.CellSpacing * i));
        			}
	            }
	        }
	    }
	}

	public override void _Refresh()
	{
		for (int i = 0; i < this.m_Tiles.Count; i++)
		{
			this.m_Tiles[i]._Refresh();
		}
	}
	
    private static Rect m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
    public override void _DrawGUIInHierarchy(int level)
    {
        GUILayout.BeginHorizontal();

        GUILayout.Space(RESettings.HeirarchyTabSize * level);

        // The +/- button flips `_Expanded`, which `_DrawExpandedGUI` checks before drawing child
        // tiles.
        if (GUILayout.Button(_Expanded ? "-" : "+", GUILayout.Width(20), GUILayout.Height(20)))
        {
            _Expanded = !_Expanded;
        }

        if (this._Selected)
        {
            REUtility.Label(_GetHeirarchyName(), RESettings.LabelSelectedStyle);
        }
        else
        {
            REUtility.Label(_GetHeirarchyName());
        }

		REUtility.CheckLastGUIObjectMouseDown(delegate
		{
			_OnClickedInHeirarchy();
		});

        GUILayout.EndHorizontal();

        // Child tiles are drawn one indent deeper, right under this row.
        _DrawExpandedGUI(level + 1);
    }
	
    public override void _DrawExpandedGUI(int level)
    {
        if (!this._Expanded)
        	return;
        
        if (this.m_Tiles != null)
        {
            for (int i = 0; i < this.m_Tiles.Count; i++)
            {
				// Each tile is told its owning segment and current list index just before it draws
				// its row.
				this.m_Tiles[i].CurrentParent = this;
				this.m_Tiles[i].IndexOnDraw = i;
                this.m_Tiles[i]._DrawGUIInHierarchy(level);
            }
        }
    }
    
    public override void _UpdateGUIWidgets()
    {
		m_TypeDropDown.SetSelectedItemIndex((int)this.SegmentLocation);
		m_MinSpawnStr = this.MinSpawn.ToString();
		m_MaxSpawnStr = this.MaxSpawn.ToString();

		base._UpdateGUIWidgets();
    }

    public override string _GetHeirarchyName()
    {
        if (this.m_IsEditorDevVersion)
        {
            return this.Name + " [DEV]";
        }

        return this.Name;
    }

    public override void _OnClickedInHeirarchy()
    {
        base._OnClickedInHeirarchy();
    }
    
    public override bool _DrawInspectorWindow()
    {
        _DrawInspectorHeader("Segment Inspector");

        GUILayout.BeginArea(m_InspectorWindowRect, GUI.skin.box);
        DrawNameWidget();
        GUILayout.Space(16);
        for (int i = 0; i < this.m_Tiles.Count; i++)
        {
            // Indexes run from 0 in list order, matching the z layout.
            REUtility.Label("Poly Count (" + i + "): " + GetPolysAtTileIndex(i));
        }

        GUILayout.Space(16);

		DrawTypeDropdownWidget();
        
        GUILayout.Space(16);
        DrawMinMaxWidget();
        GUILayout.Space(16);
        DrawButtonsWidget();

        GUILayout.EndArea();

        return m_InspectorWindowRect.Contains(Event.current.mousePosition);
    }

	private void DrawTypeDropdownWidget()
	{
		GUILayout.BeginHorizontal();
		REUtility.Label("Type:");
		
		// The cast treats the popup index as the enum value, so it relies on `SegmentSpawnLoc`
		// values running 0, 1, 2 … in name order.
		SegmentSpawnLoc newLocation = (SegmentSpawnLoc)this.m_TypeDropDown.List(new Rect(0, 0, 100f, 16f), m_LocationDropdownContent, GUI.skin.box, GUI.skin.button);
		
		if (newLocation != this.SegmentLocation)
		{
			// Goes through the property setter, so the dirty flag and the tile re-add both happen.
			this.SegmentLocation = newLocation;
		}
		
		GUILayout.EndHorizontal();
	}
    
    private void DrawNameWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label(Name);
        // Shows the heaviest run of `NumTilesToCheckForLimits` consecutive tiles, as computed by
        // `GetMaxPolys`.
        REUtility.Label("Polys: " + this.GetMaxPolys(RESettings.NumTilesToCheckForLimits));
        if (GUILayout.Button("Rename"))
        {
            // The rename dialog is queued in `PendingGUIOperations` rather than opened during this
            // GUI pass.
            REMain.Instance.PendingGUIOperations.Add(delegate {
	            RenameDialog dialog = BaseWindow.GetWindow<RenameDialog>();
	            dialog.IsTile = false;
	            dialog.OriginalName = this.Name;
	            dialog.Open();
			});
        }
        GUILayout.EndHorizontal();
    }
    
    private void DrawMinMaxWidget()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label("Min Spawn:");
        m_MinSpawnStr = GUILayout.TextArea(m_MinSpawnStr, GUILayout.Width(40));
        float newMinSpawn;
        // Text that does not parse, or a negative value, leaves the stored value unchanged.
        if (float.TryParse(m_MinSpawnStr, out newMinSpawn))
        {
            if (newMinSpawn >= 0)
            {
                MinSpawn = newMinSpawn;
            }
        }
        GUILayout.Space(40);
        REUtility.Label("Max Spawn:");
        m_MaxSpawnStr = GUILayout.TextArea(m_MaxSpawnStr, GUILayout.Width(40));
        float newMaxSpawn;
        if(float.TryParse(m_MaxSpawnStr, out newMaxSpawn))
        {
            if (newMaxSpawn >= 0)
            {
                MaxSpawn = newMaxSpawn;
            }
        }
        GUILayout.EndHorizontal();
    }
  
    private void DrawButtonsWidget()
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Create New Tile"))
        {
            REMain.Instance.PendingGUIOperations.Add(delegate {
	            CreateTileDialog dialog = BaseWindow.GetWindow<CreateTileDialog>();
	            dialog.SegmentToAddTo = this;
	            dialog.Open();
			});
        }
        
        if (GUILayout.Button("Add Existing Tile"))
        {
	        // Unlike the other buttons, this window opens at once instead of being queued.
	        BaseWindow.GetWindow<TileExplorerWindow>().Open();
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(32);
        if (GUILayout.Button("Remove Segment From Workspace"))
        {
            // Removal from the workspace is queued and runs after the current GUI pass.
            REMain.Instance.PendingGUIOperations.Add(delegate {
	            REMain.Instance.RemoveFromWorkspace(this);
			});
        }
        
        GUILayout.BeginHorizontal();
        REUtility.Label("Editor Use Only:");
        bool isDevVersion = GUILayout.Toggle(m_IsEditorDevVersion, string.Empty);
        if (isDevVersion != m_IsEditorDevVersion)
        {
            m_IsEditorDevVersion = isDevVersion;
            // Sets the backing field directly; `IsDirty` would have the same effect.
            m_IsDirty = true;
        }
        GUILayout.EndHorizontal();
    }
    
    public override void _OnScreenSizeChanged()
    {
        UpdateInspectorRect();
    }
    
    private void UpdateInspectorRect()
    {
        // Same formula as the field initialiser, so every segment inspector follows the current
        // screen size.
        m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
    }
    
    public override int _GetPolyCountIncludingChildren()
    {
        int polyCount = 0;
        for (int i = 0; i < this.m_Tiles.Count; i++)
        {
            polyCount += this.m_Tiles[i]._GetPolyCountIncludingChildren();
        }

        return polyCount;
    }

    /// <summary>
    /// Sliding-window maximum: for each start index it sums the next `numTilesToCheck` tiles, and
    /// indexes past the end add 0. For tiles of 100, 300 and 200 polys and a window of 2, the sums
    /// are 400, 500 and 200, so the result is 500. An empty list or a window of 0 or less gives 0.
    /// </summary>
    public int GetMaxPolys(int numTilesToCheck)
    {
        int maxPolys = 0;
        for (int i = 0; i < this.m_Tiles.Count; i++)
        {
            int testTotal = 0;
            for (int j = 0; j < numTilesToCheck; j++)
            {
                testTotal += GetPolysAtTileIndex(i + j);
            }

            maxPolys = Mathf.Max(maxPolys, testTotal);
        }

        return maxPolys;
    }

    private int GetPolysAtTileIndex(int index)
    {
        // Bounds check that lets `GetMaxPolys` run its window past the last tile.
        if (index >= 0 && index < this.m_Tiles.Count)
        {
            return this.m_Tiles[index]._GetPolyCountIncludingChildren();
        }

        return 0;
    }

    public override void _AddToScene(GameObject parent, Vector3 position)
    {
        // An existing `RenderParent` is reused, so adding to the scene again does not create a
        // second root.
        if (this.RenderParent == null)
        {
            this.RenderParent = new GameObject();
        }

        // A null parent leaves the root at the top of the scene hierarchy.
        if (parent != null)
        {
            this.RenderParent.transform.parent = parent.transform;
        }

        this.RenderParent.transform.position = position;

		for (int i = 0; i < this.m_Tiles.Count; i++)
		{
			this.m_Tiles[i].CurrentParent = this;
			this.m_Tiles[i]._AddToScene(this.RenderParent, new Vector3(0, 0, GameConstants.CellSpacing * i));
		}
        
        // Runs after every tile is added, so the plain spaced positions gain hill heights.
        this._RefreshPositions();
    }

    public override void _SetPosition(Vector3 position)
    {
        if (this.RenderParent != null)
        {
            this.RenderParent.transform.position = position;
        }
        
        this._RefreshPositions();
        
        base._SetPosition(position);
    }
    
    public override void _RemoveFromScene()
    {
        for (int i = 0; i < this.m_Tiles.Count; i++)
        {
            this.m_Tiles[i]._RemoveFromScene();
        }
        
        // Tiles are removed first, then the shared root is destroyed and the field cleared, so a
        // later `_AddToScene` builds a fresh root.
        UnityEngine.Object.Destroy(this.RenderParent);
        this.RenderParent = null;
        
        base._RemoveFromScene();
    }
    
    public override void _RefreshPositions()
    {
        // Running height: a Hill_Down tile sits at the current height, and every tile after it is
        // placed 10 units lower. For the types [other, Hill_Down, other, Hill_Down, other], the
        // heights are 0, 0, -10, -10 and -20.
        float height = 0;
        for (int i = 0; i < this.m_Tiles.Count; i++)
        {
            this.m_Tiles[i]._SetPosition(new Vector3(0f, height, GameConstants.CellSpacing * i));

            if (this.m_Tiles[i].data.Type == enCellType.Hill_Down)
            {
                height += -10f;
            }

            this.m_Tiles[i]._RefreshPositions();
        }

        base._RefreshPositions();
    }

	public override Vector3 _GetWorldPosition()
	{
	    // Requires `RenderParent`, which exists only between `_AddToScene` and `_RemoveFromScene`.
	    return this.RenderParent.transform.position;
	}
    
    public void MoveTileUpList(RETileInstance t)
    {
        int index = this.m_Tiles.IndexOf(t);
        // Swaps the tile with its predecessor; the first tile stays where it is. A tile not in the
        // list has index -1, so no swap happens.
        if (index > 0)
        {
            RETileInstance tileToMoveDown = this.m_Tiles[index - 1];
            this.m_Tiles[index - 1] = t;
            this.m_Tiles[index] = tileToMoveDown;
        }

        this._RefreshPositions();
    }

    public void MoveTileDownList(RETileInstance t)
    {
        int index = this.m_Tiles.IndexOf(t);
        // For a tile in the list, this swaps it with the next tile; the last tile stays where it
        // is.
        if (index < this.m_Tiles.Count - 1)
        {
            RETileInstance tileToMoveUp = this.m_Tiles[index + 1];
            this.m_Tiles[index + 1] = t;
            this.m_Tiles[index] = tileToMoveUp;
        }

        this._RefreshPositions();
    }

    public void RemoveTileFromList(RETileInstance t)
    {
        // A tile not in the list is ignored: nothing is removed, redrawn or marked dirty.
        if (this.m_Tiles.Contains(t))
        {
            this.m_Tiles.Remove(t);

            // Deselected before leaving the scene, so the selection cannot keep pointing at a
            // removed tile.
            REMain.Instance.UnselectObjectIfSelected(t);
            
            t._RemoveFromScene();

            // Re-lays the remaining tiles so that later ones close the gap along z.
            this._RefreshPositions();
            
            this.IsDirty = true;
        }
    }
    
    public void AddTileToSegment(RETileInstance t)
    {
        this.AddTileToSegment(t, true);
    }
    
    public void AddTileToSegment(RETileInstance t, bool addToScene)
    {
        // Always appended, so the new tile takes the last z slot.
        this.m_Tiles.Add(t);
        
        // With `addToScene` false the tile joins the list only, although `_RefreshPositions` below
        // still positions it.
        if(addToScene)
        {
            t._AddToScene(this.RenderParent, new Vector3(0, 0, GameConstants.CellSpacing * this.m_Tiles.IndexOf(t)));
        }
        
        this._RefreshPositions();
        
        this.IsDirty = true;
    }
	/// <summary>
	/// Builds the JSON by hand with keys in fixed order; commas are written between pairs, with
	/// none before the closing brace.
	/// </summary>
	public string ConstructJSONString()
	{
		StringBuilder builder = new StringBuilder();
		
		builder.Append("{");
		
		REUtility.JSONParsing.AppendKeyValueJSONPair("Name", this.Name, builder);
		builder.Append(",");
		
		REUtility.JSONParsing.AppendKeyValueJSONPair("ShouldTest", this.ShouldTest, builder);
		builder.Append(",");
		
		REUtility.JSONParsing.AppendKeyValueJSONPair("EditorDev", this.m_IsEditorDevVersion, builder);
		builder.Append(",");

		REUtility.JSONParsing.AppendKeyValueJSONPair("MaxPolyCount", this.MaxPolyCount, builder);
		builder.Append(",");
		
		REUtility.JSONParsing.AppendKeyValueJSONPair("location", this.SegmentLocation.ToString(), builder);
		builder.Append(",");
		
		// Only tile names are stored, in list order, with a comma before each entry after the
		// first: tiles "a" and "b" give "Tiles":["a","b"].
		builder.Append("\"Tiles\":[");
    	for (int i = 0; i < this.m_Tiles.Count; i++)
    	{
    	    if (i != 0)
    	    {
    	        builder.Append(",");
    	    }
    	    
    	    builder.Append("\"");
    	    builder.Append(this.m_Tiles[i].data.Name);
    	    builder.Append("\"");
    	}
		builder.Append("],");
		
    	REUtility.JSONParsing.AppendKeyValueJSONPair("MinSpawnDistance", this.MinSpawn.ToString(), builder);
    	builder.Append(",");
    	
    	REUtility.JSONParsing.AppendKeyValueJSONPair("MaxSpawnDistance", this.MaxSpawn.ToString(), builder);
    	builder.Append(",");
    	
    	// Always written as "0".
    	REUtility.JSONParsing.AppendKeyValueJSONPair("TimeUntilNextAllowed", "0", builder);
    
    	builder.Append("}");
		return builder.ToString();
	}
}
