/*
 * Edits a single coin placed on a tile. It draws the coin's hierarchy row and a position
 * inspector, spawns one coin mesh under the tile's transform, and moves the coin's RECoinData with
 * the same keyboard shortcuts as the other coin editors. Position edits from the widget or the
 * keys go into Data.Position. OnCoinDataPositionChanged is the public entry point that moves the
 * mesh and refreshes the widget.
 */
using UnityEngine;

public class RECoinInstance : REBaseInstance 
{
	public RECoinData Data;
	public RETileInstance TileParent;
	
	REGUIVector3Widget m_PositionWidget;
	
	public GameObject CoinMesh;

	/// <summary>
	/// A per-instance rect computed once, from the screen size when the coin is created.
	/// </summary>
	Rect m_InspectorWindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight + RESettings.WindowHeaderHeight, RESettings.InspectorWidth, RESettings.InspectorHeight - RESettings.WindowHeaderHeight);

	public RECoinInstance( RETileInstance parent, RECoinData data )
	{
		Data = data;
		// Registers this coin in the data's subscriber list, so the data keeps a reference to its
		// editor view.
		Data.SubscribedEditorCoins.Add(this);
		TileParent = parent;
		m_PositionWidget = new REGUIVector3Widget();
		m_PositionWidget.OnPositionChanged += OnGUIPositionModified;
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
	/// Returns whether the mouse is over the inspector, for the caller's use.
	/// </summary>
	public override bool _DrawInspectorWindow()
	{
		_DrawInspectorHeader("Coin Inspector");
		GUILayout.BeginArea(m_InspectorWindowRect, GUI.skin.box);
		_InspectorScrollVector = GUILayout.BeginScrollView(_InspectorScrollVector);		
		
		REUtility.Label("Position:");
		m_PositionWidget.OnDraw();
		
		GUILayout.Space(8);
		DrawButtonWidgets();
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		
		return m_InspectorWindowRect.Contains(Event.current.mousePosition);
	}
	
	void DrawButtonWidgets()
	{
		if(GUILayout.Button("Remove Coin from Tile"))
		{
			// The tile that owns this coin removes it.
			TileParent.RemoveFromTile(this);
		}		
	}
	
	public override string _GetHeirarchyName()
	{
		return "Coin " + Data.Position.ToString();
	}
	
	public override void _UpdateGUIWidgets()
	{
		m_PositionWidget.Position = Data.Position;
		m_PositionWidget.UpdateStrings();
		base._UpdateGUIWidgets();
	}
	
	public override void _OnClickedInHeirarchy()
	{
		// Widgets are refreshed first, so the inspector shows Data's current position.
		_UpdateGUIWidgets();
		base._OnClickedInHeirarchy();
	}
	
	public void OnGUIPositionModified(Vector3 position)
	{
		Data.Position = position;
	}

	public override void _AddToScene(GameObject parent, Vector3 position)
	{
		Debug.Log("RECoinInstance._AddToScene");
		// Destroys any existing mesh first, so calling this again never leaves an older coin in
		// the scene.
		_RemoveFromScene();
		CoinMesh = Object.Instantiate(Resources.Load("Editor/mesh_pickup_coin")) as GameObject;
		REUtility.ApplyMeshCollidersToGameObject(CoinMesh);
		REUtility.ApplyMouseSelectorsToGameObject(CoinMesh, this);
		// The poly count is the triangle count of this one mesh and is reset to 0 on removal.
		_PolyCount = REUtility.CalculateObjectTriangleCount(CoinMesh);
		REMaterialManager.Instance.SetAllChildRenderersBasic(CoinMesh);
		// The mesh is parented to the tile's current transform, so the position below is local to
		// the tile.
		CoinMesh.transform.parent = TileParent.GetCurrentTransform();
		_SetPosition(position);
	}
	
	/// <summary>
	/// CoinMesh is not checked for null here, so this may only be called after _AddToScene.
	/// </summary>
	public override void _SetPosition(Vector3 position)
	{
		CoinMesh.transform.localPosition = position;
	}

	public override void _RemoveFromScene()
	{
		if(CoinMesh != null)
		{
			Object.Destroy(CoinMesh);
			CoinMesh = null;
		}
		_PolyCount = 0;
	}
	
	public override void _RefreshPositions()
	{
	}
	
	/// <summary>
	/// Prefers the mesh's world position, then the tile's, then the origin.
	/// </summary>
	public override Vector3 _GetWorldPosition()
	{
		if(CoinMesh != null)
			return CoinMesh.transform.position;
		if(TileParent != null)
			return TileParent.GetCurrentTransform().position;
		else
			return Vector3.zero;
	}
	
	public override void _OnPostRender ()
	{
		TileParent._OnPostRender();
		base._OnPostRender ();
	}
	
	public void OnCoinDataPositionChanged(Vector3 position)
	{
		// Null-checked, so a data change before the coin is in the scene only updates the widget.
		if(CoinMesh != null)
			CoinMesh.transform.localPosition = position;
		_UpdateGUIWidgets();
	}
	
	/// <summary>
	/// W/S, A/D and R/F move Data by speed times dt along z, x and y. Command or Control with D
	/// duplicates the coin through its tile instead of moving it.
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
			TileParent.Duplicate(Data);
		}
		if(Input.GetKeyDown(KeyCode.LeftBracket))
		{
			Vector3 pos = Data.Position;
			// Left bracket snaps x to -LaneWidth from the center or left, and to 0 from the right.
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
