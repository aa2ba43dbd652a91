/*
 * Edits a coin set in the level editor. For one RECoinSetData it draws a hierarchy row and an
 * inspector for position, curve flag, offsets and coin-number offset. It spawns one coin mesh per
 * point in Data.CoinPositions and moves the data with keyboard shortcuts. Inspector and keys write
 * into Data, and _UpdateGUIWidgets copies Data back into the widgets at construction and on every
 * hierarchy click. The public On...Changed callbacks all do the same three steps: re-place meshes,
 * refresh widgets and mark the parent dirty.
 */
using UnityEngine;

public class RECoinSetInstance : REBaseInstance 
{
	public RECoinSetData Data;
	public REBaseInstance Parent;
	
	public GameObject[] CoinMeshes;
	
	REGUIFloatWidget m_XOffsetArea;
	REGUIFloatWidget m_YOffsetArea;
	REGUIFloatWidget m_ZOffsetArea;
	REGUIFloatWidget m_CoinNumOffset;
	REGUIVector3Widget m_PositionWidget;

	/// <summary>
	/// Leaves Data, Parent and the widgets unset, so the GUI and scene methods cannot run on an
	/// instance made this way.
	/// </summary>
	public RECoinSetInstance() {}

	public RECoinSetInstance( REBaseInstance parent, RECoinSetData data )
	{
		Data = data;
		// Registers this set in the data's subscriber list, so the data keeps a reference to its
		// editor view.
		Data.SubscribedEditorCoinSets.Add(this);
		Parent = parent;
		m_XOffsetArea = new REGUIFloatWidget("X Offset:", Data.XOffset);
		m_YOffsetArea = new REGUIFloatWidget("Y Offset:", Data.YOffset);
		m_ZOffsetArea = new REGUIFloatWidget("Z Offset:", Data.ZOffset);
		m_CoinNumOffset = new REGUIFloatWidget("Coin Num Offset:", Data.CoinNumOffset);
		
		m_PositionWidget = new REGUIVector3Widget();
		m_PositionWidget.OnPositionChanged += OnGUIPositionModified;

		// Must follow widget creation, because it writes into every widget.
		_UpdateGUIWidgets();
	}

	public override void _DrawGUIInHierarchy(int level)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Space(RESettings.HeirarchyTabSize * level);
		if(_Selected)
		{
			REUtility.Label(_GetHeirarchyName(), RESettings.LabelSelectedStyle);																
		}
		else
		{
			REUtility.Label(_GetHeirarchyName());																
		}
		// A press of any of the first three mouse buttons over the label counts as a click.
		if(GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
		{
			for(int i = 0; i < 3; ++i )
			{
				if(Input.GetMouseButtonDown(i))
					_OnClickedInHeirarchy();
			}
		}		
		GUILayout.EndHorizontal();
	}	
	
	/// <summary>
	/// Static and shared by every coin set, and recomputed on screen size changes. For example,
	/// 1080 high with a 300 inspector and a 20 header gives y 800 and height 280.
	/// </summary>
	static Rect m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
		
	public override bool _DrawInspectorWindow()
	{
		_DrawInspectorHeader("Coin Set Inspector");
		GUILayout.BeginArea(m_InspectorWindowRect, GUI.skin.box);
		_InspectorScrollVector = GUILayout.BeginScrollView(_InspectorScrollVector);		
		
		REUtility.Label("Position:");
		m_PositionWidget.OnDraw();
		
		GUILayout.Space(8);
		
		
		GUILayout.BeginHorizontal();
		// The toggle's value is written back into Data on every GUI pass, like the offsets below.
		Data.Curved = GUILayout.Toggle(Data.Curved, "Curved");
		GUILayout.EndHorizontal();
		GUILayout.Space(8);
		
		Data.XOffset = m_XOffsetArea.OnDraw();
		
		Data.YOffset = m_YOffsetArea.OnDraw();
		
		Data.ZOffset = m_ZOffsetArea.OnDraw();
		
		// The float widget's value is truncated to an int, so 2.9 stores 2.
		Data.CoinNumOffset = (int)m_CoinNumOffset.OnDraw();

		GUILayout.Space(8);
		DrawButtonWidgets();
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		
		return m_InspectorWindowRect.Contains(Event.current.mousePosition);
	}
	
	void DrawButtonWidgets()
	{
		if(GUILayout.Button("Remove Coin"))
		{
			Parent.RemoveChild(this);
		}		
	}
	
	public override void _OnScreenSizeChanged()
	{
		UpdateInspectorRect();
	}
	
	void UpdateInspectorRect()
	{
		// Rebuilds the shared rect from the current screen size, using the same formula as the
		// initializer.
		m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
	}

	public override string _GetHeirarchyName()
	{
		return "Coin Set " + Data.Position.ToString();
	}
	
	public override void _UpdateGUIWidgets()
	{
		m_PositionWidget.Position = Data.Position;
		m_PositionWidget.UpdateStrings();
		
		m_XOffsetArea.SetValue(Data.XOffset);
		m_YOffsetArea.SetValue(Data.YOffset);
		m_ZOffsetArea.SetValue(Data.ZOffset);
		m_CoinNumOffset.SetValue(Data.CoinNumOffset);
		
		base._UpdateGUIWidgets();
	}
	
	public override void _OnClickedInHeirarchy()
	{
		_UpdateGUIWidgets();
		// Widgets are refreshed before the base click handling, so the inspector opens with Data's
		// current values.
		base._OnClickedInHeirarchy();
	}
	
	public void OnGUIPositionModified(Vector3 position)
	{
		Data.Position = position;
	}

	/// <summary>
	/// Neither argument is used. Each mesh is parented to Parent's current transform and placed
	/// from Data.CoinPositions.
	/// </summary>
	public override void _AddToScene(GameObject parent, Vector3 position)
	{
		CoinMeshes = new GameObject[Data.CoinPositions.Length];
		for(int i = 0; i < Data.CoinPositions.Length; ++i)
		{
			CoinMeshes[i] = Object.Instantiate(Resources.Load("Powerups/mesh_pickup_coin")) as GameObject;
			REUtility.ApplyMeshCollidersToGameObject(CoinMeshes[i]);
			REUtility.ApplyMouseSelectorsToGameObject(CoinMeshes[i], this);
			REMaterialManager.Instance.SetAllChildRenderersBasic(CoinMeshes[i]);
			CoinMeshes[i].transform.parent = Parent.GetCurrentTransform();
		}
		if(CoinMeshes.Length > 0)
			_PolyCount = REUtility.CalculateObjectTriangleCount(CoinMeshes[0]) * CoinMeshes.Length;
		_SetPosition(Data.Position);
	}
	
	/// <summary>
	/// Ignores the argument. Each mesh's local position is read from the matching entry in
	/// Data.CoinPositions, and null slots are skipped.
	/// </summary>
	public override void _SetPosition(Vector3 position)
	{
		if(CoinMeshes == null)
			return;
		
		for(int i = 0; i < Data.CoinPositions.Length; ++i)
		{
			if(CoinMeshes[i] != null)
				CoinMeshes[i].transform.localPosition = Data.CoinPositions[i];
		}
	}

	/// <summary>
	/// Destroys every mesh and nulls the array, so a later _SetPosition returns early.
	/// </summary>
	public override void _RemoveFromScene()
	{
		if(CoinMeshes != null)
		{
			for(int i = 0; i < CoinMeshes.Length; ++i)
			{
				Object.Destroy(CoinMeshes[i]);
				CoinMeshes[i] = null;
			}
			CoinMeshes = null;
		}
		_PolyCount = 0;
	}
	
	public override void _RefreshPositions()
	{
	}
	
	/// <summary>
	/// Returns the mean of the coins' world positions. Without meshes it falls back to the parent's
	/// transform, then to the origin.
	/// </summary>
	public override Vector3 _GetWorldPosition()
	{
		if(CoinMeshes != null && CoinMeshes.Length > 0)
		{
			Vector3 avgPos = Vector3.zero;
			for(int i = 0; i < CoinMeshes.Length; ++i)
			{
				avgPos += CoinMeshes[i].transform.position;
			}
			return avgPos / (float)CoinMeshes.Length;
		}
		if(Parent != null)
			return Parent.GetCurrentTransform().position;
		else
			return Vector3.zero;
	}
	
	public override void _OnPostRender ()
	{
		// The parent is notified first, then the base class.
		Parent._OnPostRender();
		base._OnPostRender ();
	}
	
	public void OnCoinSetDataPositionChanged(Vector3 position)
	{
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}

	/// <summary>
	/// The flag is not used here. Meshes are re-placed from Data, which holds the current points.
	/// </summary>
	public void OnCoinSetDataCurveChanged(bool curved)
	{
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}
	
	public void OnCoinSetDataLaneOffsetChanged(float offset)
	{
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}
	
	public void OnCoinSetDataYOffsetChanged(float offset)
	{
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}
	
	public void OnCoinSetDataZOffsetChanged(float offset)
	{
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}
	
	public void OnCoinSetDataCoinNumOffsetChanged(int offset)
	{
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}
			
	/// <summary>
	/// W/S, A/D and R/F move Data by speed times dt along z, x and y. Command or Control with D
	/// duplicates the set through the parent instead of moving it.
	/// </summary>
	public override void _Update (float dt)
	{
		if(Input.GetKey(KeyCode.W))
		{
			Data.Position += new Vector3(0, 0, RESettings.ObjectMoveSpeedZ * dt);			
		}
		if(Input.GetKey(KeyCode.S))
		{
			Data.Position += new Vector3(0, 0, -RESettings.ObjectMoveSpeedZ * dt);
		}
		if(Input.GetKey(KeyCode.A))
		{
			Data.Position += new Vector3(-RESettings.ObjectMoveSpeedX * dt, 0, 0);							
		}
		if(Input.GetKey(KeyCode.D) && !REUtility.CommandControlHeld())
		{
			Data.Position += new Vector3(RESettings.ObjectMoveSpeedX * dt, 0, 0);																
		}
		if(Input.GetKey(KeyCode.R))
		{
			Data.Position += new Vector3(0, RESettings.ObjectMoveSpeedY * dt, 0);											
		}
		if(Input.GetKey(KeyCode.F))
		{
			Data.Position += new Vector3(0, -RESettings.ObjectMoveSpeedY * dt, 0);
		}
		if(Input.GetKeyDown(KeyCode.D) && REUtility.CommandControlHeld())
		{
			Parent.Duplicate(Data);
		}
		if(Input.GetKeyDown(KeyCode.LeftBracket))
		{
			Vector3 pos = Data.Position;
			// Left bracket snaps x to -LaneWidth from the center or left, and to 0 from the right.
			// With LaneWidth 2, x 1 becomes 0.
			if(pos.x <= 0)
			{
				pos.x = -RESettings.LaneWidth;
			}
			else
			{
				pos.x = 0;
			}
			Data.Position = pos;
		}
		if(Input.GetKeyDown(KeyCode.RightBracket))
		{
			Vector3 pos = Data.Position;
			// Right bracket snaps x to +LaneWidth from the center or right, and to 0 from the
			// left.
			if(pos.x >= 0)
			{
				pos.x = RESettings.LaneWidth;
			}
			else
			{
				pos.x = 0;
			}
			Data.Position = pos;
		}
	}
}
