/*
 * Runs the level editor scene: it keeps master lists of segment and tile data, a workspace of
 * instances laid out along the x axis, a selection set, and the editor camera and GUI. Data comes
 * in through REDataStore delegates wired in Awake, or from local JSON files, and goes through
 * ParseTile and ParseSegment into the master lists. Save writes both lists to local JSON and
 * pushes dirty entries online. OnGUI queues actions into PendingGUIOperations, and Update runs
 * them. The static IsInTestingMode flag makes Start, Update, OnPostRender and OnGUI skip editor
 * work once StartTest has loaded the game scene.
 */
using UnityEngine;
using System.Collections.Generic;
using TorriRo.IO;
using TorriRo;
using System.Collections;
using RunEdit;
using System;
using System.Text;
using SimpleJSON;

public class REMain : MonoBehaviour 
{
	public GUISkin EditorSkin;

	/// <summary>
	/// Static, so it outlives the scene load in StartTest. When true, Start skips loading data and
	/// the per-frame editor methods return early.
	/// </summary>
	public static bool IsInTestingMode = false;
	/// <summary>
	/// Set by the live-device speed slider when it sits at GameConstants.MinSpeed, and cleared once
	/// it is moved above that.
	/// </summary>
	public static bool IsIncrementingSpeed = false;
	/// <summary>
	/// Base name for the local save and load files. Save and Load add "_tiles.json" and
	/// "_segments.json", giving "tempeditorfile_tiles.json" and so on.
	/// </summary>
	public const string TempFileName = "tempeditorfile";
	public const string LevelDataFileName = "Assets/Resources/JSON/LevelData/ServerData";
	public const string TestingFileName = "testingeditorfile";
	
	private Vector2 m_WorkspaceHierarchyScrollVector;
	
	private Camera m_MainCamera;
	private csSmoothFollow m_SmoothFollowCamera;
	private GameObject m_CameraTarget;
	private Vector3 m_CameraTargetPosition;
	private Vector3 m_CameraTargetTargetPosition;
	private float m_CameraZoom;
	private float m_CameraHeight;
	
	private Texture2D m_WarningFace;
	private Rect m_WarningFaceRect;

	public bool RequiresRefresh;
	public bool HasInteractedWithGUILastFrame;
	private bool m_PolyWarning;
	
	private bool m_CompileTimeCheck;
	
	private bool m_HasEverDownloaded;
	private DateTime m_LastUpdateTime;
	
	private RESelectableObject m_ScheduledSelectableObj;	
	
	/// <summary>
	/// Starts at zero, so the first Update always sees a mismatch with the real screen and calls
	/// OnScreenSizeChanged, which builds m_WarningFaceRect.
	/// </summary>
	private Vector2 m_ScreenSize = Vector2.zero;
	
	/* Master data */
	public List<RESegmentInstance> m_MasterSegments = new List<RESegmentInstance>();
	/// <summary>
	/// Tiles and segments are looked up in these master lists by Name, so names are treated as
	/// keys: ParseSegment skips a duplicate name and ParseTile does not add a second entry under
	/// the same name.
	/// </summary>
	public List<RETileData> m_MasterTiles = new List<RETileData>();
	public List<RESegmentInstance> m_WorkspaceSegments = new List<RESegmentInstance>();
	public List<RETileInstance> m_WorkspaceTiles = new List<RETileInstance>();
	public List<REBaseInstance> m_SelectedHierarchyObjects = new List<REBaseInstance>();
	
	/// <summary>
	/// Filled from OnGUI and drained by Update, so scene loads and data loads start from Update
	/// rather than in the middle of a GUI event.
	/// </summary>
	public List<Action> PendingGUIOperations = new List<Action>();
	
	public static REMain Instance;
	
	/* Debug */
	public static List<RELog> DebugLogs = new List<RELog>();
			
	/// <summary>
	/// Subscribes with += before Start, so load, rename and delete responses from REDataStore reach
	/// this instance. StartTest sets the same delegates to null before leaving the scene.
	/// </summary>
	void Awake()
	{	
		// Set a delegate client side to deal with this data
		REDataStore.Instance.OnTileLoad += OnTileLoad;
		REDataStore.Instance.OnSegmentLoad += OnSegmentLoad;
		REDataStore.Instance.OnRenameSuccess += OnRenameSuccess;
		REDataStore.Instance.OnDeleteResponse += OnDeleteResponse;
	}
	
	void Start()
	{
		// Instance is set before Load and the logging setup. DebugLogCallback only opens the log
		// window while Instance is non-null.
		Instance = this;
		InitCameraSettings();
		
		if(!IsInTestingMode)
		{
			Load();
		}

		InitDebugLogging();

		m_WarningFace = Resources.Load<Texture2D>("Editor/Art/WarningFace");

		// Tell base window to refresh itself
		BaseWindow.ReportRefreshRequired();
	}
	
	public static float TestingSpeed = GameConstants.MinSpeed;
	
	void Update()
	{
		if(IsInTestingMode)
			return;
		
		// Runs the queue from last to first and removes each entry once it has run. If "Test" and
		// then "Download" were queued in the same frame, the download action runs first.
		for(int i = PendingGUIOperations.Count - 1; i >= 0; i--)
		{
			PendingGUIOperations[i]();
			PendingGUIOperations.RemoveAt(i);
		}
		
		UpdateCamera();
		
		// A 3D pick scheduled through ScheduleSelectHeirarchyObject only applies when the previous
		// OnGUI pass reported no GUI interaction, so a click on a panel does not also select the
		// object behind it. The schedule is then dropped whether or not it was applied.
		if(HasInteractedWithGUILastFrame == false && m_ScheduledSelectableObj != null)
		{
			SetSelectedHeirarchyObject(m_ScheduledSelectableObj.REObject);
		}	
		m_ScheduledSelectableObj = null;
		
		// Reset here, after its last use this frame. The next OnGUI pass sets it again through
		// DrawToolbox, DrawHierarchy and DrawInspectorWindow.
		HasInteractedWithGUILastFrame = false;
		
		// Do some refreshing if required
		if(RequiresRefresh == true)
		{
			// Lays the workspace out in one row, 79.98 units apart, with segments first and then
			// tiles. With 2 segments, tile 0 goes to x = 79.98 * 2 = 159.96.
			for(int i = 0; i < m_WorkspaceSegments.Count; i++)
			{
				m_WorkspaceSegments[i]._Refresh();
				m_WorkspaceSegments[i]._SetPosition(new Vector3(79.98f * i, 0, 0));
			}
			
			for(int i = 0; i < m_WorkspaceTiles.Count; i++)
			{
				m_WorkspaceTiles[i]._Refresh();
				m_WorkspaceTiles[i]._SetPosition(new Vector3(79.98f * (m_WorkspaceSegments.Count + i), 0, 0));
			}
			
			RequiresRefresh = false;
		}

		for(int i = 0; i < m_WorkspaceSegments.Count; i++)
		{
			// Recomputed every frame for workspace segments only. DrawPolyCountWarning reads
			// MaxPolyCount from the master list, so master segments outside the workspace keep the
			// value they were parsed or last computed with.
			m_WorkspaceSegments[i].MaxPolyCount = m_WorkspaceSegments[i].GetMaxPolys(RESettings.NumTilesToCheckForLimits);
		}

		UpdateSelectedObjects();
		
		UpdateGrid();
		
		if(m_ScreenSize.x != Screen.width || m_ScreenSize.y != Screen.height)
			OnScreenSizeChanged();
		
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}

	void OnPostRender()
	{
		if(IsInTestingMode)
			return;

		foreach(var selectedObj in m_SelectedHierarchyObjects)
		{
			selectedObj._OnPostRender();	
		}
	}
		
	void UpdateSelectedObjects()
	{
		foreach(var selectedObj in m_SelectedHierarchyObjects)
		{
			selectedObj._Update(Time.deltaTime);	
		}
	}
	
	void UpdateGrid()
	{
		// Holding a key changes the value by 0.2 per second, independent of frame rate. Backspace
		// restores the default grid step.
		if(Input.GetKey(KeyCode.Minus))
			RESettings.Gridstep -= 0.2f * Time.deltaTime;
		if(Input.GetKey(KeyCode.Equals))
			RESettings.Gridstep += 0.2f * Time.deltaTime;
		if(Input.GetKey(KeyCode.Backspace))
			RESettings.Gridstep = RESettings.GridStepDefault;

		if(Input.GetKey(KeyCode.Comma))
		{
			TestingSpeed -= 0.2f * Time.deltaTime;
			// TestingSpeed is clamped to [MinSpeed, MaxSpeed] after each change, so holding a key
			// cannot push it past either limit.
			TestingSpeed = Mathf.Max(TestingSpeed, GameConstants.MinSpeed);
		}
		if(Input.GetKey(KeyCode.Period))
		{
			TestingSpeed += 0.2f * Time.deltaTime;
			TestingSpeed = Mathf.Min(TestingSpeed, GameConstants.MaxSpeed);
		}
	}
	
	private void InitCameraSettings()
	{		
		AVDebug.Log("InitCameraSettings");
		m_MainCamera = Camera.main;
		// Adds a csSmoothFollow component at run time and points it at an empty "Camera Target"
		// object. UpdateCamera moves and rotates that object instead of the camera itself.
		m_SmoothFollowCamera = m_MainCamera.gameObject.AddComponent<csSmoothFollow>();
		m_CameraTarget = new GameObject("Camera Target");
		m_SmoothFollowCamera.target = m_CameraTarget.transform;
		m_SmoothFollowCamera.MaxDistance = 100.0f;
		m_SmoothFollowCamera.rotationDamping = RESettings.CameraRotationDamping;
		m_SmoothFollowCamera.heightDamping = RESettings.CameraHeightDamping;
		m_SmoothFollowCamera.distanceDamping = RESettings.CameraDistanceDamping;	
		
		// Zoom and height are multipliers on RESettings.CameraDefaultDistance and
		// CameraDefaultHeight, so 1 means the default view.
		m_CameraZoom = 1;
		m_CameraHeight = 1;
	}
	
	private void UpdateCamera()
	{
		// Look at selected object
		if(m_SelectedHierarchyObjects.Count == 1)
		{
			SetCameraTarget(m_SelectedHierarchyObjects[0]._GetWorldPosition());	
		}
		else if(m_SelectedHierarchyObjects.Count > 1)
		{
			Vector3 avg = Vector3.zero;
			for(int i = 0; i < m_SelectedHierarchyObjects.Count; i++)
			{
				avg += m_SelectedHierarchyObjects[i]._GetWorldPosition();
			}
			avg /= m_SelectedHierarchyObjects.Count;
			SetCameraTarget(avg);			
		}
		
		
		// Moves the target a fraction of Time.deltaTime * 10 toward the goal each frame, so it
		// eases in. At 60 fps it covers about a sixth of the remaining distance per frame.
		m_CameraTargetPosition = Vector3.Lerp(m_CameraTargetPosition, m_CameraTargetTargetPosition, Time.deltaTime * 10);
		m_CameraTarget.transform.position = m_CameraTargetPosition;
		
		if(Input.GetKey(KeyCode.LeftArrow))
			m_CameraTarget.transform.Rotate(0, RESettings.CameraRotationSpeed * Time.deltaTime, 0);
		if(Input.GetKey(KeyCode.RightArrow))
			m_CameraTarget.transform.Rotate(0, -RESettings.CameraRotationSpeed * Time.deltaTime, 0);
		
		float change = 0.0f;
		if(Input.GetKey(KeyCode.UpArrow))
		{
			change -= RESettings.CameraZoomSpeed * Time.deltaTime;	
		}
		if(Input.GetKey(KeyCode.DownArrow))
		{
			change += RESettings.CameraZoomSpeed * Time.deltaTime;	
		}
		
		// Zoom change
		if(!HasInteractedWithGUILastFrame)
			change -= Input.GetAxis("Mouse ScrollWheel") * 0.00003f;
		
		// The change is scaled by the current value, which makes zoom proportional. At zoom 2 a
		// change of -0.05 gives 2 + (-0.05 * 2) = 1.9. The floor of 0.1 keeps small values moving.
		// With Shift or the command/control modifier held, only the height changes.
		if(Input.GetKey(KeyCode.LeftShift) == false && REUtility.CommandControlHeld() == false)
			m_CameraZoom += change * Mathf.Max(m_CameraZoom, 0.1f);
		
		// Height change
		m_CameraHeight += change * Mathf.Max(m_CameraHeight, 0.1f);
		
		// Sanity checks
		if(m_CameraZoom <= 0.01f)
			m_CameraZoom = 0.01f;
		
		if(m_CameraHeight <= 0.01f)
			m_CameraHeight = 0.01f;
		
		m_SmoothFollowCamera.height = RESettings.CameraDefaultHeight * m_CameraHeight;
		m_SmoothFollowCamera.TargetDistance = RESettings.CameraDefaultDistance * m_CameraZoom;
	
		// Change to perspective		
		if(Input.GetKeyDown(KeyCode.P))
		{
			m_MainCamera.isOrthoGraphic = false;
		}
		if(Input.GetKeyDown(KeyCode.O))
		{
			m_MainCamera.isOrthoGraphic = true;	
		}
	}

	public void SetCameraTarget(Vector3 pos)
	{
		m_CameraTargetTargetPosition = pos;
	}

	
	void OnGUI()
	{
		// OnGUI_LiveDevice returns true in every branch, so OnGUI returns right after it draws.
		if(OnGUI_LiveDevice())
			return;

		if(IsInTestingMode)
			return;
			
		if(EditorSkin != null)
			GUI.skin = EditorSkin;
		
		// Reset once per GUI pass before any REUtility drawing.
		REUtility.DrawCalls = 0;

		// Toolbar info stuff
		GUILayout.BeginArea(new Rect(83, 0, 600, Screen.height));

		REUtility.Label("Run Edit - TorriRo.com LTD");
		REUtility.Label("Build: " + CurrentCompileTime.Time);
		GUILayout.Space(40);
		
		REUtility.Label("Cam Zoom: " + m_CameraZoom.ToString("N2") + "   /   Cam Height: " + m_CameraHeight.ToString("N2"));
		REUtility.Label("Grid Size: " + RESettings.Gridstep.ToString("N1"));
		REUtility.Label("Testing Speeds: " + string.Format("Min[{0:N3}] / Current[{1:N3}] / Max[{2:N3}]", GameConstants.MinSpeed, TestingSpeed, GameConstants.MaxSpeed));
		
		GUILayout.Space(40);
		
		if(REDataStore.RequestsInProgress > 0)
			REUtility.Label("Requests In Progress: " + REDataStore.RequestsInProgress);
		
		if(REDataStore.IsDownloadingNewData == true)
		{
			REUtility.Label("Downloading");	
		}
		else if(m_HasEverDownloaded == true)
		{
			REUtility.Label("Last Update: " + m_LastUpdateTime.ToString());
		}
		else
		{
			REUtility.Label("No data downloaded");	
		}
		GUILayout.Space(40);
		
		DrawPolyCountWarning();
		
		GUILayout.EndArea();
		
		// Each draw call is evaluated before the ||, so both panels are always drawn. The flag
		// stays true if any earlier part of the frame set it.
		HasInteractedWithGUILastFrame = DrawToolbox() || HasInteractedWithGUILastFrame;
		HasInteractedWithGUILastFrame = DrawHierarchy() || HasInteractedWithGUILastFrame;
		
		if(m_SelectedHierarchyObjects.Count == 1)
			DrawInspectorWindow(m_SelectedHierarchyObjects[0]);
		
		/* Poly warning face */
		if(m_PolyWarning == true && m_WarningFace != null)
		{
			GUI.DrawTexture(m_WarningFaceRect, m_WarningFace);	
		}

		// Draw windows!!
		BaseWindow.DrawAllWindows();		
	}
	
	/// <summary>
	/// Draws the device screen in three states: downloading, data received (speed slider and Play),
	/// or nothing received yet (a full-screen Download button).
	/// </summary>
	private bool OnGUI_LiveDevice()
	{		
		if(REDataStore.IsDownloadingNewData == true)
		{
			REUtility.Label("Downloading");	
		}
		else if(m_HasEverDownloaded == true)
		{			
			float minScroll = 0.1f;
			// For GUI.HorizontalScrollbar the value runs from the left bound to the right bound
			// minus the thumb size. Adding minScroll to the right bound lets the value reach
			// exactly GameConstants.MaxSpeed.
			TestingSpeed = GUI.HorizontalScrollbar(
				new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.6f, Screen.height * 0.3f), 
				TestingSpeed, 
				minScroll, 
				GameConstants.MinSpeed, 
				GameConstants.MaxSpeed + minScroll);
			if(TestingSpeed > GameConstants.MinSpeed)
			{
				IsIncrementingSpeed = false;
				GUI.Label(
					new Rect(Screen.width * 0.2f, Screen.height * 0.3f, Screen.width * 0.6f, Screen.height * 0.3f), 
					"Speed: " + TestingSpeed.ToString("N3"));
			}
			else
			{
				IsIncrementingSpeed = true;
				GUI.Label(
					new Rect(Screen.width * 0.2f, Screen.height * 0.3f, Screen.width * 0.6f, Screen.height * 0.3f), 
					"Speed: Incrementing");
				}
			
			if(GUI.Button(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), 
				"Play! " + m_LastUpdateTime.ToString()))
			{
				// Queued instead of called, so StartTest loads the scene from Update and not
				// during this GUI event.
				PendingGUIOperations.Add(StartTest);
			}
		}
		else
		{
			if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "Download"))
			{
				PendingGUIOperations.Add(REDataStore.Instance.Load);
			}
		}	
		return true;
	}
	
	private void DrawPolyCountWarning()
	{
		/* Do poly count warning */
		bool drawTitle = true;
		// Reset on every pass and set only when some master segment goes over
		// RESettings.PolyCountWarning. OnGUI reads it to decide whether to draw the warning face.
		m_PolyWarning = false;
		for(int i = 0; i < m_MasterSegments.Count; i++)
		{
			int maxPoly = m_MasterSegments[i].MaxPolyCount;
			if(maxPoly > RESettings.PolyCountWarning)
			{
				m_PolyWarning = true;
				
				// The heading is drawn once, above the first offending segment. Each line is red
				// above RESettings.PolyCountError and yellow between the warning and error limits.
				if(drawTitle == true)
				{
					GUI.color = Color.white;
					REUtility.Label("####### Poly counts high on following segments ####### ");
					drawTitle = false;
				}
				
				if(maxPoly > RESettings.PolyCountError)
				{
					GUI.color = Color.red;	
				}
				else
				{
					GUI.color = Color.yellow;	
				}
				REUtility.Label("'" + m_MasterSegments[i].Name + "' Sequential Poly Count: " + maxPoly);
			}
		}
		
		// Restores white so GUI drawn after this is not tinted by the last colour.
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// Draws the right-hand workspace panel and returns whether the mouse is anywhere over it,
	/// header included. That result is used as this frame's "interacted with GUI" signal.
	/// </summary>
	private bool DrawHierarchy()
	{
		// Title drawer
		GUILayout.BeginArea(new Rect(Screen.width - RESettings.HierarchyWidth, 0, RESettings.HierarchyWidth, RESettings.WindowHeaderHeight), GUI.skin.box);
		REUtility.Label("Workspace", RESettings.LabelSelectedStyle);
		GUILayout.EndArea();
		
		// Actual hierarchy drawing
		GUILayout.BeginArea(new Rect(Screen.width - RESettings.HierarchyWidth, RESettings.WindowHeaderHeight, RESettings.HierarchyWidth, Screen.height - RESettings.WindowHeaderHeight));
		GUILayout.BeginHorizontal(GUI.skin.box);
		
		m_WorkspaceHierarchyScrollVector = GUILayout.BeginScrollView(m_WorkspaceHierarchyScrollVector);
		
		if(m_WorkspaceSegments.Count <= 0 && m_WorkspaceTiles.Count <= 0)
		{
			REUtility.Label("Add a new Segment / Tile to the workspace to get started. Use the toolbar to do so.");	
		}
		else
		{		
			for(int i = 0; i < m_WorkspaceSegments.Count; i++)
			{
				m_WorkspaceSegments[i]._DrawGUIInHierarchy(0);
			}
			
			for(int i = 0; i < m_WorkspaceTiles.Count; i++)
			{
				// Workspace tiles are drawn at the top level of the hierarchy, so their parent
				// link is cleared before drawing.
				m_WorkspaceTiles[i].CurrentParent = null;
				m_WorkspaceTiles[i]._DrawGUIInHierarchy(0);
			}
		}
		GUILayout.EndScrollView();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		return new Rect(Screen.width - RESettings.HierarchyWidth, 0, RESettings.HierarchyWidth, Screen.height).Contains(Event.current.mousePosition);
	}
	
	private void DrawInspectorWindow(REBaseInstance obj)
	{
		if(obj == null)
		{
			return;	
		}
		
		// The inspector's result is OR-ed in, so a click inside it also blocks scheduled 3D
		// selection and scroll-wheel zoom.
		HasInteractedWithGUILastFrame = obj._DrawInspectorWindow() || HasInteractedWithGUILastFrame;
	}
	
	private bool DrawToolbox()
	{
		// Edge toolbox
		GUILayout.BeginArea(new Rect(0, 0, RESettings.ToolboxWidth, Screen.height), GUI.skin.box);
		
		if(GUILayout.Button("New Seg."))
		{
			BaseWindow.GetWindow<CreateSegmentDialog>().Open();
		}
		if(GUILayout.Button("New Tile"))
		{
			// Clears SegmentToAddTo so the dialog creates a stand-alone tile and does not add it
			// to a segment left from an earlier use.
			BaseWindow.GetWindow<CreateTileDialog>().SegmentToAddTo = null;
			BaseWindow.GetWindow<CreateTileDialog>().Open();
		}
		GUILayout.Space(24);
		if(GUILayout.Button("Save"))
		{
			Save(TempFileName);
		}
		if(GUILayout.Button("Load"))
		{
			Load(TempFileName);
		}
		GUILayout.Space(24);

		if(GUILayout.Button("Coin Sett."))
		{
			BaseWindow.GetWindow<GlobalCoinSettingsWindow>().Open();	
		}

		GUILayout.Space(24);
		
		if(GUILayout.Button("Segments"))
		{
			BaseWindow.GetWindow<SegmentExplorerWindow>().Open();
		}
		if(GUILayout.Button("Tiles"))
		{
			BaseWindow.GetWindow<TileExplorerWindow>().Open();
		}
		
		GUILayout.Space(24);
		if(GUILayout.Button("Test"))
		{
			PendingGUIOperations.Add(StartTest);
		}
		
		GUILayout.Space(24);
		// Debug log window for mobile testing
		if(GUILayout.Button("Logs"))
		{
			BaseWindow.GetWindow<DebugLogWindow>().Open();
		}
		
		GUILayout.EndArea();
		
		// Returns whether the mouse is over the toolbox column, whether or not any button was
		// pressed.
		return new Rect(0, 0, RESettings.ToolboxWidth, Screen.height).Contains(Event.current.mousePosition);
	}
	
	private void StartTest()
	{
		// Assigning null removes every subscriber, including the ones added in Awake, before the
		// scene is replaced.
		REDataStore.Instance.OnTileLoad = null;
		REDataStore.Instance.OnSegmentLoad = null;
		REDataStore.Instance.OnRenameSuccess = null;
		REDataStore.Instance.OnDeleteResponse = null;
		
		// The workspace is saved to the temp files, and the static testing flag is set before the
		// scene load so the editor stays inactive there.
		Save(TempFileName);
		IsInTestingMode = true;
		BaseWindow.DestroyAllWindows();
		Instance = null;
		Application.LoadLevel("main");	
	}
	
	public void OnScreenSizeChanged()
	{
		m_ScreenSize = new Vector2(Screen.width, Screen.height);
		// Puts the warning face at the top of the screen, just left of the hierarchy panel. It
		// uses the width of the texture loaded in Start.
		m_WarningFaceRect = new Rect(Screen.width - RESettings.HierarchyWidth - m_WarningFace.width, 0, m_WarningFace.width, m_WarningFace.height);
		BaseWindow.ReportResolutionChange();

		foreach(var selectedObj in m_SelectedHierarchyObjects)
		{
			selectedObj._OnScreenSizeChanged();
		}
	}
	
	public void ScheduleSelectHeirarchyObject(RESelectableObject selectableObj)
	{
		m_ScheduledSelectableObj = selectableObj;
	}
		
	/// <summary>
	/// With command/control held, this toggles obj in or out of a multi-selection. Without it, obj
	/// becomes the only selection. Selecting an object that is already the sole selection changes
	/// nothing. If A and B are selected and A is picked without the modifier, both are unselected
	/// and then A alone is selected again.
	/// </summary>
	public void SetSelectedHeirarchyObject(REBaseInstance obj)
	{
		if(REUtility.CommandControlHeld())
		{
			if(IsObjectSelected(obj) == false)
			{
				m_SelectedHierarchyObjects.Add(obj);
				obj._Selected = true;
				obj._OnGainedFocusInHeirarchy();
			}
			else
			{
				UnselectObjectIfSelected(obj);	
			}
		}
		else
		{
			if(IsObjectSelected(obj) == false || m_SelectedHierarchyObjects.Count > 1)
			{
				UnselectAllObjects();
				m_SelectedHierarchyObjects.Add(obj);
				obj._Selected = true;
				obj._OnGainedFocusInHeirarchy();
			}
		}
	}
	
	public void UnselectObjectIfSelected(REBaseInstance obj)
	{
		// The loop only fires the lost-focus callbacks when obj is actually in the list. Remove
		// then does nothing if it is not.
		foreach(var selectedObj in m_SelectedHierarchyObjects)
		{
			if(selectedObj == obj)
			{
				obj._Selected = false;
				obj._OnLostFocusInHeirarchy();
			}
		}
		m_SelectedHierarchyObjects.Remove(obj);
	}
	
	public void UnselectAllObjects()
	{
		// Every selected object gets its lost-focus callback before the list is cleared.
		foreach(var selectedObj in m_SelectedHierarchyObjects)
		{
			selectedObj._Selected = false;
			selectedObj._OnLostFocusInHeirarchy();
		}
		m_SelectedHierarchyObjects.Clear();
	}
	
	public bool IsObjectSelected(REBaseInstance obj)
	{
		foreach(var selectedObj in m_SelectedHierarchyObjects)
		{
			if(selectedObj == obj)
				return true;
		}
		
		return false;
	}
	
	public List<RESegmentInstance> GetMasterSegmentList()
	{
		return m_MasterSegments;
	}
	
	public List<RETileData> GetMasterTileList()
	{
		return m_MasterTiles;
	}
	
	public void CreateNewSegmentInWorkspace(string name)
	{
		AddToWorkspace(CreateNewSegment(name));
	}
	
	public void CreateNewTileInWorkspace(string name)
	{
		AddToWorkspace(CreateNewTile(name));
	}

	
	public void CreateNewTileInSegment(RESegmentInstance segment, string name)
	{		
		RETileInstance tile = CreateNewTile(name);
		segment.AddTileToSegment(tile);
		segment._Expanded = true;
	}
	
	private RESegmentInstance CreateNewSegment()
	{
		// The default name uses the current count, so with 3 master segments the new one is "New
		// Segment 3".
		return CreateNewSegment("New Segment " + m_MasterSegments.Count);
	}
	
	private RESegmentInstance CreateNewSegment(string name)
	{
		RESegmentInstance newSeg = new RESegmentInstance();
		// Each new segment or tile goes into the master list and the temp files are saved right
		// away.
		m_MasterSegments.Add(newSeg);
		
		newSeg.Name = name;
		Save(TempFileName);
		
		return newSeg;
	}
	
	// To completely delete a segment
	public void DeleteSegment(RESegmentInstance seg)
	{
		if(seg == null)
		{
			return;	
		}
		
		// Unselected first, then taken out of the workspace (and the scene) and out of the master
		// list. Each step is skipped if seg is not in that list.
		UnselectObjectIfSelected(seg);
		if(m_WorkspaceSegments.Contains(seg) == true)
		{
			m_WorkspaceSegments.Remove(seg);	
			seg._RemoveFromScene();
		}
		if(m_MasterSegments.Contains(seg) == true)
		{
			m_MasterSegments.Remove(seg);	
		}
	}
	
	public RETileInstance CreateNewTile()
	{
		return CreateNewTile("New Tile " + m_MasterTiles.Count);
	}
	
	public RETileInstance CreateNewTile(string name)
	{
		RETileData newTile = new RETileData();
		m_MasterTiles.Add(newTile);
		
		newTile.Name = name;
		Save(TempFileName);
		
		// The data goes into the master list, but the caller gets a new instance wrapping it and
		// decides where it is placed.
		return new RETileInstance(newTile);
	}
	
	// Completely deletes the data from any references.
	public void DeleteTile(RETileData tile)
	{
		if(tile == null)
		{
			return;
		}
		
		// Loops backward so RemoveAt does not skip the next entry. Every workspace instance that
		// wraps this data is unselected, removed from the scene and dropped.
		for(int i = m_WorkspaceTiles.Count - 1; i >= 0; i--)
		{
			if(m_WorkspaceTiles[i].data == tile)
			{
				UnselectObjectIfSelected(m_WorkspaceTiles[i]);
				m_WorkspaceTiles[i]._RemoveFromScene();
				m_WorkspaceTiles.RemoveAt(i);
			}
		}
		
		for(int i = m_MasterTiles.Count - 1; i >= 0; i--)
		{
			if(m_MasterTiles[i] == tile)
			{
				m_MasterTiles.RemoveAt(i);
			}	
		}
	}
	
	public void AddToWorkspace(RESegmentInstance seg)
	{
		// A segment appears in the workspace at most once. It is placed at its index times 79.98
		// and selected. RequiresRefresh is set in both branches, so the next Update lays the row
		// out again.
		if(m_WorkspaceSegments.Contains(seg) == false)
		{
			m_WorkspaceSegments.Add(seg);
			seg._AddToScene(null, new Vector3(79.98f * m_WorkspaceSegments.IndexOf(seg), 0,0));
			
			// Select it
			SetSelectedHeirarchyObject(seg);
		}
		else
		{
			AVDebug.Log("Workspace already contains this segment: " + seg.Name);	
		}
		RequiresRefresh = true;
	}
	
	public void AddToWorkspace(RETileData tile)
	{
		RETileInstance instance = new RETileInstance(tile);
		AddToWorkspace(instance);
	}
	
	public void AddToWorkspace(RETileInstance tile)
	{
		// No duplicate check here: the same tile data can be added to the workspace more than
		// once, each time as its own instance.
		m_WorkspaceTiles.Add(tile);
		tile._AddToScene(null, new Vector3(79.98f * (m_WorkspaceSegments.Count + m_WorkspaceTiles.IndexOf(tile)), 0, 0));
		
		// Select it
		SetSelectedHeirarchyObject(tile);
		
		RequiresRefresh = true;
	}
	
	public void AddToSegment(RETileData data)
	{
		// Needs a segment selected
		if(m_SelectedHierarchyObjects.Count == 1 && m_SelectedHierarchyObjects[0] is RESegmentInstance)
		{
			RESegmentInstance seg = m_SelectedHierarchyObjects[0] as RESegmentInstance;
			AddNewTileWithDataToSegment(data, seg);
		}
	}
	
	public void AddNewTileWithDataToSegment(RETileData tileData, RESegmentInstance segment)
	{
		segment.AddTileToSegment(new RETileInstance(tileData));
	}
	
	public void RemoveFromWorkspace(RESegmentInstance seg)
	{
		// Remove from heirarchy
		if(m_WorkspaceSegments.Contains(seg) == true)
		{
			m_WorkspaceSegments.Remove(seg);
			seg._RemoveFromScene();
		}
		
		UnselectObjectIfSelected(seg);
		RequiresRefresh = true;
	}
	
	public void RemoveFromWorkspace(RETileInstance tile)
	{
		// Remove from heirarchy
		if(m_WorkspaceTiles.Contains(tile) == true)
		{
			m_WorkspaceTiles.Remove(tile);
			tile._RemoveFromScene();
		}
		
		UnselectObjectIfSelected(tile);
		RequiresRefresh = true;
	}
	
	private void OnTileLoad(string name, string tileData)
	{
		// Each downloaded item marks that data has been received and updates the time shown in the
		// GUI and on the Play button.
		ParseTile(JSONNode.Parse(tileData));
		m_HasEverDownloaded = true;
		m_LastUpdateTime = DateTime.Now;
	}
	
	private void OnSegmentLoad(string name, string segmentData)
	{
		// Override the 'name' tag during parsing to use the key (name) used to retrieve this level
		// whilst downloading all data.
		ParseSegment(name, JSONNode.Parse(segmentData));
		m_HasEverDownloaded = true;
		m_LastUpdateTime = DateTime.Now;
	}
	
	private void OnRenameSuccess(string src, string dest, bool isTile)
	{
		if(isTile == true)
		{
			for(int i = 0; i < m_MasterTiles.Count; i++)
			{
				RETileData tile = m_MasterTiles[i];
				// Only the first tile with the old name is renamed. Every segment holding an
				// instance of it is marked dirty, so the save that follows pushes those segments
				// online again.
				if(tile.Name == src)
				{
					tile.Name = dest;
					
					for(int u = 0; u < m_MasterSegments.Count; u++)
					{
						for(int o = 0; o < m_MasterSegments[u].m_Tiles.Count; o++)
						{
							if(m_MasterSegments[u].m_Tiles[o].data == tile)
							{
								m_MasterSegments[u].IsDirty = true;
							}
						}
					}
					
					Save(TempFileName);
					break;
				}
			}
		}
		else
		{
			for(int i = 0; i < m_MasterSegments.Count; i++)
			{
				if(m_MasterSegments[i].Name == src)
				{
					// Renames only the first matching segment and does not save.
					m_MasterSegments[i].Name = dest;
					break;
				}
			}
		}		
	}
	
	private void OnDeleteResponse(string name, bool isTile)
	{
		if(isTile == true)
		{
			for(int i = 0; i < m_MasterTiles.Count; i++)
			{
				var tile = m_MasterTiles[i];
				// Deletes only the first tile or segment whose name matches.
				if(tile.Name == name)
				{
					DeleteTile(tile);
					
					break;
				}
			}
		}
		else
		{
			for(int i = 0; i < m_MasterSegments.Count; i++)
			{
				var seg = m_MasterSegments[i];
				if(seg.Name == name)
				{
					DeleteSegment(seg);
					break;
				}
			}
		}
	}

	public static void SaveForStandaloneBuild()
	{
		if(Instance != null)
		{
			// Writes to the level data path with online pushing off, so dirty flags are left
			// unchanged.
			Instance.Save(LevelDataFileName, false);
		}
	}
	
	private void Save(string filename)
	{
		Save(filename, true);
	}
	
	private void Save(string filename, bool saveOnline)
	{
		AVDebug.Log("Save");
		
		// Writes two files from one base name, segments first and then tiles.
		string tilesFilename = filename + "_tiles.json";
		string segmentsFilename = filename + "_segments.json";
		
		/* Construct segment data to write to file */
		StringBuilder sb = new StringBuilder();
		sb.Append("{");
		sb.Append("\"Version\":1,");
		sb.Append("\"Level\":\"default\",");
		
		sb.Append("\"Segments\":[");
		{
			for(int i = 0; i < m_MasterSegments.Count; i++)
			{
				// Commas go before every element except the first, so an empty list writes "[]".
				if(i != 0)
					sb.Append(",");
				
				// The JSON string is built for every entry. Only dirty entries, and only when
				// saveOnline is true, are also sent to REDataStore, and then their dirty flag is
				// cleared.
				string jsonString = m_MasterSegments[i].ConstructJSONString();
								
				if(saveOnline && m_MasterSegments[i].IsDirty)
				{					
					Debug.Log("SAVE ONLINE ");
					REDataStore.Instance.Add(m_MasterSegments[i].Name, jsonString, false);		
					m_MasterSegments[i].IsDirty = false;
				}

				sb.Append(jsonString);
			}
		}
		sb.Append("]");
		sb.Append("}");
		
		AVFile.WriteAllText(segmentsFilename, sb.ToString());
		
		/* Construct tile data to write to file */
		sb = new StringBuilder();
		sb.Append("{");
		sb.Append("\"Version\":1,");
		
		sb.Append("\"Tiles\":[");
		{
			for(int i = 0; i < m_MasterTiles.Count; i++)
			{
				if(i != 0)
					sb.Append(",");
				
				string jsonString = m_MasterTiles[i].ConstructJSONString();
				
				if(saveOnline && m_MasterTiles[i].IsDirty)
				{					
					REDataStore.Instance.Add(m_MasterTiles[i].Name, jsonString, true);		
					m_MasterTiles[i].IsDirty = false;
				}

				sb.Append(jsonString);
			}
		}
		sb.Append("]");
		sb.Append("}");
		
		AVFile.WriteAllText(tilesFilename, sb.ToString());
	}
	
	private void Load()
	{	
		AVDebug.Log("Load");
		REDataStore.Instance.Load();
	}
	
	private void Load(string filename)
	{
		string tilesFilename = filename + "_tiles.json";
		string segmentsFilename = filename + "_segments.json";
		
		// Both files must exist, or nothing is loaded.
		if(AVFile.Exists(tilesFilename) == false || AVFile.Exists(segmentsFilename) == false)
		{
			AVDebug.Log("Tile/Segment file doesn't exist");
			return;	
		}
		
		JSONNode tilesNode = null;
		JSONNode segmentsNode = null;
		
		// Both files are parsed before any entries are added, so a parse error in either one
		// leaves the master lists unchanged.
		try
		{
			tilesNode = JSONNode.Parse(AVFile.ReadAllText(tilesFilename));
			segmentsNode = JSONNode.Parse(AVFile.ReadAllText(segmentsFilename));
		} catch(Exception e)
		{
			AVDebug.Log("Error Loading [" + filename + "]: " + e.Message);
			return;
		}
		
		// Tiles are parsed before segments because ParseSegment resolves each tile name through
		// GetTileByName against m_MasterTiles.
		JSONNode tilesArrayNode = tilesNode["Tiles"];
		for(int i = 0; i < tilesArrayNode.Count; i++)
		{
			// Parse each node and add it to master tiles
			ParseTile(tilesArrayNode[i]);
		}

		JSONNode segmentsArrayNode = segmentsNode["Segments"];
		for(int i = 0; i < segmentsArrayNode.Count; i++)
		{
			// Parse each node and add it to master segments
			ParseSegment(segmentsArrayNode[i]);
		}
	}

	private void ParseTile(JSONNode tileNode)
	{
		RETileData tile = RETileData.CreateFromJSONNode(tileNode);
		// Data read from a file or download starts clean, so Save does not push it straight back
		// online.
		tile.IsDirty = false;

		for(int i = m_MasterTiles.Count - 1; i >= 0; i--)
		{
			// If a tile with the same name already exists, the new one goes to OverwriteTileData
			// and is not added, so the existing object and every reference to it stay in place.
			if(m_MasterTiles[i].Name == tile.Name)
			{
				OverwriteTileData(tile, m_MasterTiles[i]);
				return;
			}
		}

		m_MasterTiles.Add(tile);
	}
	
	private void OverwriteTileData(RETileData source, RETileData dest)
	{
	}
	
	private void ParseSegment(JSONNode segmentNode)
	{
		ParseSegment(string.Empty, segmentNode);
	}
	
	private void ParseSegment(string name, JSONNode segmentNode)
	{
		RESegmentInstance segment = new RESegmentInstance();

		// An empty name means the one from the JSON "Name" field is used.
		if(name != string.Empty)
			segment.Name = name;
		else
			segment.Name = segmentNode["Name"].Value;
		
		for(int i = 0; i < m_MasterSegments.Count; i++)
		{
			// A segment whose name is already in the master list is dropped, and the existing one
			// is kept as it is.
			if(m_MasterSegments[i].Name == segment.Name)
			{
				return;
			}
		}
		
		// One try covers these fields in order. If parsing "location" throws, MaxPolyCount and
		// ShouldTest are already set, but m_IsEditorDevVersion keeps its default.
		try
		{
			segment.MaxPolyCount = segmentNode["MaxPolyCount"].AsInt;
			segment.ShouldTest = segmentNode["ShouldTest"].AsBool;
			if(segment.ShouldTest == true)
				AVDebug.Log("Should test: " + segment.Name);
			
			segment.SegmentLocation = (SegmentSpawnLoc) System.Enum.Parse(typeof(SegmentSpawnLoc), segmentNode["location"].Value);
			segment.m_IsEditorDevVersion = segmentNode["EditorDev"].AsBool;
		} catch(Exception e)
		{
			AVDebug.Log("Exception on le parsing: " + e.Message);
		}
			
		// Optional fields
		segment.MinSpawn = segmentNode["MinSpawnDistance"].AsFloat;
		segment.MaxSpawn = segmentNode["MaxSpawnDistance"].AsFloat;
		
		// Each tile name is looked up in m_MasterTiles. Names with no match are left out of the
		// segment.
		for(int i = 0; i < segmentNode["Tiles"].Count; i++)
		{
			RETileData foundTile = GetTileByName(segmentNode["Tiles"][i].Value);
			if(foundTile != null)
			{
				RETileInstance instance = new RETileInstance(foundTile);
				segment.AddTileToSegment(instance, false);
			}
		}
		
		/* Last bit, set the dirty flag to false! */
		segment.m_NameChanged = false;
		segment._UpdateGUIWidgets();
		
		m_MasterSegments.Add(segment);
		segment.IsDirty = false;
	}
	
	/// <summary>
	/// Linear search by name. It returns the first match or null.
	/// </summary>
	private RETileData GetTileByName(string name)
	{
		for(int i = 0; i < m_MasterTiles.Count; i++)
		{
			if(m_MasterTiles[i].Name == name)
			{
				return m_MasterTiles[i];	
			}
		}
		return null;
	}
	
	private void InitDebugLogging()
	{
		Application.RegisterLogCallback(DebugLogCallback);
	}
	
	/// <summary>
	/// Callback for registering log events with this class
	/// </summary>
	/// <param name='condition'>
	/// Condition message.
	/// </param>
	/// <param name='stackTrace'>
	/// Stack trace.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	private void DebugLogCallback(string condition, string stackTrace, LogType type)
	{
		// Only exceptions keep their stack trace, appended after a newline.
		if(type == LogType.Exception)
		{
			DebugLogs.Add(new RELog() { Message = condition + Environment.NewLine + stackTrace, LType = type } );
		}
		else
		{
			DebugLogs.Add(new RELog() { Message = condition, LType = type } );
		}
		
		// Open the log window on errors
		if(type == LogType.Exception || type == LogType.Error)
		{
			// Errors and exceptions open the log window, but only while an editor instance exists.
			// After StartTest clears Instance they are just recorded.
			if(Instance != null)
			{
				BaseWindow.GetWindow<DebugLogWindow>().Open();
			}
		}
		
		// Drops the oldest entries first, so the list never keeps more than
		// RESettings.MaxDebugLogs entries.
		while(DebugLogs.Count > RESettings.MaxDebugLogs)
			DebugLogs.RemoveAt(0);
	}
}
