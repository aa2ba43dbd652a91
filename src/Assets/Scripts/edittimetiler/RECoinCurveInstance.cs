/*
 * Edits one coin curve in the level editor. For a single RECoinCurveData it draws a hierarchy row
 * and an inspector, spawns one coin mesh for each point in the data's CoinPositions, and moves the
 * data with keyboard shortcuts. Inspector widgets and keys write straight into Data.
 * _UpdateGUIWidgets copies Data back into the widgets; it runs at construction and on every
 * hierarchy click. The public On...Changed methods re-place the meshes, refresh the widgets and
 * mark the parent dirty. Meshes exist only between _AddToScene and _RemoveFromScene, and the
 * positioning and averaging methods depend on them.
 */
using UnityEngine;

public class RECoinCurveInstance : REBaseInstance 
{
	public RECoinCurveData Data;
	public REBaseInstance Parent;
	
	public GameObject[] CoinMeshes;
	
	/// <summary>
	/// Built once from the JumpType names and shared by every curve instance. The selected index is
	/// cast straight back to JumpType, so list position i stands for enum value i only while the
	/// values run 0, 1, 2 in declaration order.
	/// </summary>
	static GUIContent[] m_JumpTypeDropdownContent;
	GUIPopup m_JumpTypeDropdown = new GUIPopup();
	
	REGUIFloatWidget m_CurrentSpeed;
	REGUIFloatWidget m_MinCoin;
	REGUIFloatWidget m_MaxCoin;
	REGUIVector3Widget m_PositionWidget;

	/// <summary>
	/// Leaves Data, Parent and every widget unset, so the GUI and scene methods cannot be used on
	/// an instance made this way.
	/// </summary>
	public RECoinCurveInstance() {}

	public RECoinCurveInstance( REBaseInstance parent, RECoinCurveData data )
	{
		Data = data;
		// Registers this instance in the data's subscriber list, so the data keeps a reference to
		// its editor view.
		Data.SubscribedEditorCoinSets.Add(this);
		Parent = parent;
		m_CurrentSpeed = new REGUIFloatWidget("Current Speed:", Data.CurrentSpeed);
		m_MinCoin = new REGUIFloatWidget("Min Coins:", Data.MinCoins);
		m_MaxCoin = new REGUIFloatWidget("Max Coins:", Data.MaxCoins);

		if(m_JumpTypeDropdownContent == null)
		{
			string[] jumpTypeNames = System.Enum.GetNames(typeof(CoinCurveGenerator.JumpType));
			m_JumpTypeDropdownContent = new GUIContent[jumpTypeNames.Length];
			for(int i = 0; i < jumpTypeNames.Length; ++i)
			{
				m_JumpTypeDropdownContent[i] = new GUIContent(jumpTypeNames[i]);
			}
		}

		m_PositionWidget = new REGUIVector3Widget();
		m_PositionWidget.OnPositionChanged += OnGUIPositionModified;

		// Must come after all widgets are created, because it writes Data's values into each of
		// them.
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
		// The label's rect is hit-tested against the mouse. A press of any of the first three
		// mouse buttons this frame counts as a click, so two buttons pressed together trigger the
		// handler twice.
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
	/// Static, so every curve instance shares one inspector rect. It is anchored to the
	/// bottom-right, left of the hierarchy panel. For example, a 1920-wide screen with a 300
	/// hierarchy and a 400 inspector puts x at 1220.
	/// </summary>
	static Rect m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
	
	void DrawJumpType()
	{
		GUILayout.BeginHorizontal();
		REUtility.Label("Type Of Jump:");
		// The popup returns the chosen index, which is cast to the enum. Data is written only when
		// the choice differs from the stored type.
		CoinCurveGenerator.JumpType jump = (CoinCurveGenerator.JumpType)m_JumpTypeDropdown.List(new Rect(0, 0, 100, 16), m_JumpTypeDropdownContent, GUI.skin.box, GUI.skin.button);
		if(jump != Data.JumpType)
		{
			Data.JumpType = jump;
		}
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Each widget's drawn value is assigned back into Data on every GUI pass. The return value
	/// tells the caller whether the mouse is over the inspector area.
	/// </summary>
	public override bool _DrawInspectorWindow()
	{
		_DrawInspectorHeader("Coin Set Inspector");
		GUILayout.BeginArea(m_InspectorWindowRect, GUI.skin.box);
		_InspectorScrollVector = GUILayout.BeginScrollView(_InspectorScrollVector);		
		
		REUtility.Label("Position:");
		m_PositionWidget.OnDraw();
		
		GUILayout.Space(8);
		GUILayout.BeginHorizontal();
		GUILayout.EndHorizontal();
		GUILayout.Space(8);
		
		Data.CurrentSpeed = m_CurrentSpeed.OnDraw();
		
		// The float widget's value is truncated to an int, so entering 3.7 stores 3.
		Data.MinCoins = (int)m_MinCoin.OnDraw();
		
		Data.MaxCoins = (int)m_MaxCoin.OnDraw();
		
		GUILayout.Space(8);
		DrawJumpType();
		
		GUILayout.Space(8);
		
		Data.FromCenter = GUILayout.Toggle(Data.FromCenter, "From Center");
		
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
	
	/// <summary>
	/// Rebuilds the shared rect from the current screen size, using the same formula as the static
	/// initializer.
	/// </summary>
	void UpdateInspectorRect()
	{
		m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);
	}

	public override string _GetHeirarchyName()
	{
		return "Coin Curve " + Data.Position.ToString();
	}
	
	public override void _UpdateGUIWidgets()
	{
		m_PositionWidget.Position = Data.Position;
		m_PositionWidget.UpdateStrings();
		
		m_CurrentSpeed.SetValue(Data.CurrentSpeed);
		m_MinCoin.SetValue(Data.MinCoins);
		m_MaxCoin.SetValue(Data.MaxCoins);

		// Selects the popup entry by the enum's integer value, which relies on the same
		// index-to-value match that DrawJumpType uses.
		m_JumpTypeDropdown.SetSelectedItemIndex((int)Data.JumpType);
		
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
	/// Neither argument is used. Meshes are parented to Parent's current transform, and their
	/// positions come from Data.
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
	/// Ignores the argument. Each mesh gets its own local offset from Data.CoinPositions, and a
	/// null mesh slot is skipped.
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
	/// Returns the mean world position of the coins; for example, coins at z 10 and 14 give z 12.
	/// Without meshes it falls back to the parent's transform, then to the origin.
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

	public void OnJumpTypeChanged(CoinCurveGenerator.JumpType jumpType)
	{
		// The argument is ignored. Placement is always re-read from Data.
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}
	
	public void OnFromCenterChanged(bool fromCenter)
	{
		_SetPosition(Data.Position);
		_UpdateGUIWidgets();
		Parent._SetDirty();
	}
	
	/// <summary>
	/// Held keys move Data by speed times dt on each axis (W/S on z, A/D on x, R/F on y). Holding
	/// Command or Control turns D from a move key into a one-shot duplicate through the parent.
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
			// Left bracket steps the lane left. A coin at x 0 or left of it snaps to -LaneWidth,
			// and one to the right snaps to 0. With LaneWidth 2: x 2 becomes 0, then -2, and stays
			// at -2.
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
			// The mirror of the left-bracket case. At x 0 or to the right it snaps to +LaneWidth,
			// and from the left side it returns to 0.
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
