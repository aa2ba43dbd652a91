/*
 * Links one powerup's data record to the editor. It draws the powerup's row in the hierarchy and
 * its inspector panel, and spawns a prefab mesh under the owning tile. Inspector widgets write
 * straight into `Data` as they change, and `_UpdateGUIWidgets` copies `Data` back into the
 * widgets. The `On*Changed` handlers rebuild or refresh the scene only while a mesh exists, and
 * always mark the owning tile's data dirty. While the powerup is updated, keyboard input nudges
 * `Data.Position`, snaps it between lanes, or asks the tile to duplicate it.
 */
using System;
using UnityEngine;

public class REPowerupInstance : REBaseInstance
{
	private GUIPopup m_TypeDropDown = new GUIPopup();
	private REGUIVector3Widget m_PositionWidget;

	private string m_SpawnChanceStr = "0";

	public REPowerupData Data;
	private RETileInstance TileParent;
	private GameObject PowerupMesh;
	
	/// <summary>
	/// Shared by every powerup instance and filled once, by the first constructor call, from the
	/// `PowerUpType` names.
	/// </summary>
	private static GUIContent[] m_PowerupTypeDropdownContent;
	
	public REPowerupInstance(RETileInstance parent, REPowerupData data)
		: base()
	{
		this.TileParent = parent;
		this.Data = data;
		// Registers this instance in the data record's subscriber list.
		Data.SubscribedPowerups.Add(this);
		
		if (m_PowerupTypeDropdownContent == null)
		{
			string[] powerupTypeNames = Enum.GetNames(typeof(PowerUpType));
			m_PowerupTypeDropdownContent = new GUIContent[powerupTypeNames.Length];
			
			for (int i = 0; i < powerupTypeNames.Length; i++)
			{
				m_PowerupTypeDropdownContent[i] = new GUIContent(powerupTypeNames[i]);
			}
		}
		
		m_PositionWidget = new REGUIVector3Widget();
		// Seeds the widget with the stored position; after that, widget edits flow back through
		// `OnGUIPositionChanged`.
		m_PositionWidget.Position = this.Data.Position;
		m_PositionWidget.OnPositionChanged += OnGUIPositionChanged;
	}
	
	/// <summary>
	/// Static, so all powerup inspectors share one rectangle placed left of the hierarchy panel. It
	/// is computed when the type is first used and recomputed only by `UpdateInspectorRect`. For
	/// example, with a screen width of 1920, a hierarchy width of 300 and an inspector width of
	/// 400, its x is 1220.
	/// </summary>
	private static Rect m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
	public override void _DrawGUIInHierarchy(int level)
	{
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(RESettings.HeirarchyTabSize * level);
		
		if (_Selected)
		{
			REUtility.Label(_GetHeirarchyName(), RESettings.LabelSelectedStyle);
		}
		else
		{
			REUtility.Label(_GetHeirarchyName());
		}
		
		// Called right after the label is drawn, and its delegate routes a mouse-down to
		// `_OnClickedInHeirarchy`.
		REUtility.CheckLastGUIObjectMouseDown(delegate {
			_OnClickedInHeirarchy();
		});
		
		GUILayout.EndHorizontal();
	}
	
	public override bool _DrawInspectorWindow()
	{
		_DrawInspectorHeader("Powerup Inspector");
		
		GUILayout.BeginArea(m_InspectorWindowRect, GUI.skin.box);
		
		_InspectorScrollVector = GUILayout.BeginScrollView(_InspectorScrollVector);
		DrawTypeDropdownWidget();
		GUILayout.Space(8);
		DrawSpawnChanceWidget();
		GUILayout.Space(8);
		
        GUILayout.BeginHorizontal();
        
        // The toggle writes into `Data` on every draw pass, not only when its value flips.
        this.Data.UseGlobalChance = GUILayout.Toggle(this.Data.UseGlobalChance, "Use Global Spawn Chance");
        
        GUILayout.EndHorizontal();
        
		GUILayout.Space(8);
		DrawLocationWidget();
		GUILayout.Space(8);
		DrawButtonWidgets();

		GUILayout.EndScrollView();

		GUILayout.EndArea();

		// Reports whether the mouse is over the inspector rectangle; the test runs after
		// `EndArea`, so the position is back in screen-level GUI coordinates.
		return m_InspectorWindowRect.Contains(Event.current.mousePosition);
	}

	private void DrawTypeDropdownWidget()
	{
		GUILayout.BeginHorizontal();
		REUtility.Label("Type:");
		// The popup returns an index, and the cast treats that index as the enum value. This holds
		// only while `PowerUpType` values run 0, 1, 2 … in the order `Enum.GetNames` lists them.
		PowerUpType newType = (PowerUpType)this.m_TypeDropDown.List(new Rect(0, 0, 100f, 16f), m_PowerupTypeDropdownContent, GUI.skin.box, GUI.skin.button);
		if (newType != this.Data.PowType)
		{
			this.Data.PowType = newType;
		}
		GUILayout.EndHorizontal();
	}
	
	private void DrawSpawnChanceWidget()
	{
		GUILayout.BeginHorizontal();
		REUtility.Label("Spawn Chance (%):");
		// The text persists between frames, so partly typed input stays visible even when it does
		// not parse.
		this.m_SpawnChanceStr = GUILayout.TextArea(m_SpawnChanceStr, GUILayout.Width(46));
		float newSpawnChance = 0;
		// Text that fails to parse leaves `Data.SpawnChance` at its last good value; any value
		// `Single.TryParse` accepts is stored.
		if (Single.TryParse(this.m_SpawnChanceStr, out newSpawnChance))
		{
            this.Data.SpawnChance = newSpawnChance;
		}
		GUILayout.EndHorizontal();
	}
	
	private void DrawLocationWidget()
	{
        this.m_PositionWidget.OnDraw();
	}

	private void DrawButtonWidgets()
	{
		if (GUILayout.Button("Remove Powerup from Tile"))
		{
			// Hands removal to the owning tile, which receives this instance.
			this.TileParent.RemoveFromTile(this);
		}
	}
	
	public override void _OnScreenSizeChanged()
	{
		UpdateInspectorRect();
	}

	private void UpdateInspectorRect()
	{
		m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
	}

	public override string _GetHeirarchyName()
	{
		return "Powerup: " + this.Data.PowType.ToString();
	}
	
	public override void _UpdateGUIWidgets()
	{
		// Pushes the stored values into the widgets. Hierarchy clicks and change handlers call
		// this, so the spawn-chance text shows `Data.SpawnChance` again instead of stale typed
		// text.
		m_TypeDropDown.SetSelectedItemIndex((int)this.Data.PowType);
		m_PositionWidget.Position = this.Data.Position;
		m_SpawnChanceStr = Data.SpawnChance.ToString();
		
		base._UpdateGUIWidgets();
	}
	
	void OnGUIPositionChanged(Vector3 pos)
	{
	    this.Data.Position = pos;
	}
	
	public override void _OnClickedInHeirarchy()
	{
		// Widgets are refreshed before the base selection logic runs, so the inspector opens on
		// current values.
		_UpdateGUIWidgets();
		
		base._OnClickedInHeirarchy();
	}
	
	public override void _AddToScene(GameObject parent, Vector3 position)
	{
		// The mesh is built first; the base class then receives the requested position.
		SetMeshFromType(Data.PowType);
		
		base._AddToScene(parent, position);
	}
	
	public override void _SetPosition(Vector3 position)
	{
	 	if (this.PowerupMesh != null)
	 	{
	 	    // Local position, because `SetMeshFromType` parents the mesh to the tile's transform,
	 	    // so `Data.Position` is relative to the tile.
	 	    this.PowerupMesh.transform.localPosition = position;
	 	}
	 	
	 	base._SetPosition(position);
	}
	
	public override void _RemoveFromScene()
	{
		if (this.PowerupMesh != null)
		{
			AVDebug.Log("Destroying PowerupMesh");
			UnityEngine.Object.Destroy(this.PowerupMesh);
			this.PowerupMesh = null;
		}
		
		// A removed powerup no longer counts toward the tile's triangle total.
		_PolyCount = 0;
		
		base._RemoveFromScene();
	}

	public override Vector3 _GetWorldPosition()
	{
		if (this.PowerupMesh != null)
		{
			return this.PowerupMesh.transform.position;
		}
		
		return base._GetWorldPosition();
	}
	
	void SetMeshFromType(PowerUpType type)
	{
		AVDebug.Log("SetMeshFromType [" + type.ToString() + "]");
		// Clears any previous mesh and its poly count first, so switching type never leaves two
		// meshes behind.
		_RemoveFromScene();
		
		// Loads the prefab for this type from `Resources` and clones it into the scene.
		this.PowerupMesh = UnityEngine.Object.Instantiate(Resources.Load(GetPowerupPrefabStringFromType(type))) as GameObject;	
		REMaterialManager.Instance.SetAllChildRenderersBasic(this.PowerupMesh, true);
		REUtility.ApplyMeshCollidersToGameObject(this.PowerupMesh);
		// Attaches selectors pointing back at this instance, so clicking the mesh can select this
		// powerup.
		REUtility.ApplyMouseSelectorsToGameObject(this.PowerupMesh, this);
		// Cached so the segment's poly totals can include this mesh.
		_PolyCount = REUtility.CalculateObjectTriangleCount(this.PowerupMesh);
		AVDebug.Log("Parenting PowerupMesh to " + TileParent.data.Name);
		this.PowerupMesh.transform.parent = TileParent.GetCurrentTransform();
		// Placed only after parenting, so the stored position is applied in the tile's local
		// space.
		_SetPosition(this.Data.Position);
	}
	
	string GetPowerupPrefabStringFromType(PowerUpType type)
	{
		// Types without a case fall to the default resource path.
		switch (type)
		{
			case PowerUpType.DailyTaskLetter:
				return "Editor/Powerups/mesh_pickup_invincible";
			case PowerUpType.Magnet:
				return "Editor/Powerups/mesh_pickup_magnet";
			case PowerUpType.ScoreMultiplier:
				return "Editor/Powerups/mesh_pickup_slowtime";
			case PowerUpType.MonthlyCollectable:
				return "Editor/Powerups/mesh_pickup_slowtime";
			case PowerUpType.MysteryBox:
				return "Editor/Powerups/mesh_pickup_slowtime";
			case PowerUpType.DoubleJump:
				return "Editor/Powerups/mesh_pickup_slowtime";
			default:
				return "Powerups/MysteryBox";	
		}
	}
	
	public override void _OnPostRender()
	{
	    // The owning tile's post-render step runs before this instance's own.
	    this.TileParent._OnPostRender();
	    
	    base._OnPostRender();
	}
	
	public void OnTypeChanged(PowerUpType type)
	{
		// A new mesh is built only while the powerup is in the scene; otherwise only the dirty
		// flag changes.
		if (this.PowerupMesh != null)
		{
			SetMeshFromType(type);
			_UpdateGUIWidgets();
		}
		
		this.TileParent.data.IsDirty = true;
	}
	
	public void OnPositionChanged(Vector3 location)
	{
	    if (this.PowerupMesh != null)
	    {
	        _SetPosition(location);
	        _UpdateGUIWidgets();
	    }
	    
	    this.TileParent.data.IsDirty = true;
	}
	
	public void OnSpawnChanceChanged(float chance)
	{
	    if (this.PowerupMesh != null)
	    {
	        _UpdateGUIWidgets();
	    }
	    
	    this.TileParent.data.IsDirty = true;
	}
	
	public void OnUseGlobalSpawnChanged(bool useGlobal)
	{
	    if (this.PowerupMesh != null)
	    {
	        _UpdateGUIWidgets();
	    }
	    
	    this.TileParent.data.IsDirty = true;
	}
	
	public override void _Update(float dt)
	{
		// W/S move along z, A/D along x, and R/F along y, each scaled by `dt` so speed is per
		// second.
		if (Input.GetKey(KeyCode.W))
		{
			this.Data.Position += new Vector3(0, 0, RESettings.ObjectMoveSpeedZ * dt);
		}
		
		if (Input.GetKey(KeyCode.S))
		{
			this.Data.Position += new Vector3(0, 0, -RESettings.ObjectMoveSpeedZ * dt);
		}
		
		if (Input.GetKey(KeyCode.A))
		{
			this.Data.Position += new Vector3(-RESettings.ObjectMoveSpeedX * dt, 0, 0);
		}
		
		// Plain D moves right; with command or control held, D is read below as duplicate instead.
		if (Input.GetKey(KeyCode.D) && !REUtility.CommandControlHeld())
		{
			this.Data.Position += new Vector3(RESettings.ObjectMoveSpeedX * dt, 0, 0);
		}
		
		if (Input.GetKey(KeyCode.R))
		{
			this.Data.Position += new Vector3(0, RESettings.ObjectMoveSpeedY * dt, 0);
		}
		
		if (Input.GetKey(KeyCode.F))
		{
			this.Data.Position += new Vector3(0, -RESettings.ObjectMoveSpeedY * dt, 0);
		}

		// `GetKeyDown` fires once per press, so holding the keys makes one duplicate.
		if (Input.GetKeyDown(KeyCode.D) && REUtility.CommandControlHeld())
		{
		    this.TileParent.Duplicate(this.Data);
		}
		
		// Steps one lane left. At x ≤ 0 the powerup snaps to -LaneWidth; otherwise it snaps to 0.
		// For example, LaneWidth → 0 → -LaneWidth, then it stays at -LaneWidth.
		if (Input.GetKeyDown(KeyCode.LeftBracket))
		{
			Vector3 position = this.Data.Position;

			if (position.x <= 0)
			{
				position.x = -RESettings.LaneWidth;
			}
			else
			{
				position.x = 0;
			}
			
			this.Data.Position = position;
		}
		
		// Mirror of the left step: at x ≥ 0 the powerup snaps to +LaneWidth, otherwise to 0.
		if (Input.GetKeyDown(KeyCode.RightBracket))
		{
			Vector3 position = this.Data.Position;

			if (position.x >= 0)
			{
				position.x = RESettings.LaneWidth;
			}
			else
			{
				position.x = 0;
			}
			
			this.Data.Position = position;
		}
	}
}
