/*
 * Holds the shared settings for a level-editing tool: Resources-relative asset paths for obstacle
 * prefabs, window and camera sizes, grid and coin settings, polygon and log limits, and a few
 * lazily built drawing helpers. Most members are compile-time constants. The static fields, such
 * as the grid step, colours and coin values, can be changed at runtime, and every reader sees the
 * same value. The style and material properties build their object on first read and cache it in a
 * private static field, so later reads return that same instance.
 */
using System;
using UnityEngine;

public class RESettings
{
	#region resource data
	
	// Everything defined in "Resources/"
	
	public static class ResourceData
	{
		/// <summary>
		/// Each path below is written out as a full literal rather than built from these prefix
		/// constants, so changing a prefix does not move any entry.
		/// </summary>
		public const string ObstaclePath = "Obstacles/";
		public const string NormalObstaclePath = "Obstacles/Obstacles/";

		public const string BendyBus = ("Obstacles/Obstacles/Buses/Bendy_Bus");
		public const string BendyBus2x = ("Obstacles/Obstacles/Buses/Bendy_Bus_2X");
		public const string BendyBus2xTriple = ("Obstacles/Obstacles/Buses/Bendy_Bus_2X_Triple");
		public const string BendyBus2xQuad = ("Obstacles/Obstacles/Buses/Bendy_Bus_2X_Quad");
		public const string BendyBus2xFive = ("Obstacles/Obstacles/Buses/Bendy_Bus_2X_Five");
		public const string Bollard = ("Obstacles/Obstacles/bollard_LP");
		public const string Bus = ("Obstacles/Obstacles/Buses/Bus");
		public const string GrindStart = ("Obstacles/Obstacles/GrindStart");
		public const string GrindSection = ("Obstacles/Obstacles/GrindSection");
		public const string GrindSectionUp = ("Obstacles/Obstacles/GrindSectionUp");
		public const string GrindSectionDown = ("Obstacles/Obstacles/GrindSectionDown");
		public const string GrindSectionHigh = ("Obstacles/Obstacles/GrindSectionHigh");
		public const string GrindSectionRightLeft = ("Obstacles/Obstacles/GrindRightToLeft");
		public const string GrindSectionLeftRight = ("Obstacles/Obstacles/GrindLeftToRight");
		public const string GrindSectionRightLeftHigh = ("Obstacles/Obstacles/GrindSectionRightToLeftHigh");
		public const string GrindSectionLeftRightHigh = ("Obstacles/Obstacles/GrindSectionLeftToRightHigh");
		public const string MiniBus = ("Obstacles/Obstacles/Bus_Mini");
		public const string LongBus = ("Obstacles/Obstacles/Long_Bus");
		public const string MegaRamp = ("Obstacles/Obstacles/Mega Ramp");
		public const string Pipe = ("Obstacles/Obstacles/Pipe");
		public const string PipeChock = ("Obstacles/Obstacles/Pipe_Chock");
		public const string PipeLong = ("Obstacles/Obstacles/Pipe_Long");
		public const string Ramp = ("Obstacles/Obstacles/Ramp");
		public const string RoadSignDuck = ("Obstacles/Obstacles/roadSign");
		public const string SafeBus = ("Obstacles/Obstacles/Buses/Safe_Bus");
		public const string Springboard = ("Obstacles/Obstacles/Springboard");
		public const string Taxi = ("Obstacles/Obstacles/taxi");
		public const string TrafficCenter1Line = ("Obstacles/Obstacles/Traffic_center_1line");
		public const string TrafficLeft1Line = ("Obstacles/Obstacles/Traffic_left_1line");
		public const string TrafficLeft2Line = ("Obstacles/Obstacles/Traffic_left_2line");
		public const string TrafficRight1Line = ("Obstacles/Obstacles/Traffic_right_1line");
		public const string TrafficRight2Line = ("Obstacles/Obstacles/Traffic_right_2line");
		public const string TrafficCalmingMiddle = ("Obstacles/Obstacles/TrafficCalming_Mid");
		public const string TrafficCalmingSide = ("Obstacles/Obstacles/TrafficCalming_Side");
		public const string TrafficCalmingSideMirror = ("Obstacles/Obstacles/TrafficCalming_Side_Mirror");
        public const string Fence = ("Obstacles/Obstacles/Fence"); 
        public const string Fence_Duck = ("Obstacles/Obstacles/Fence_Duck"); 
        public const string Arrow_Duck = ("Obstacles/Obstacles/Arrow_Duck");
        public const string Fence_Jump = ("Obstacles/Obstacles/Fence_Jump");

		/// <summary>
		/// This prefix matches the start of the six kerb paths that follow, which sit one folder
		/// deeper than the other grind pieces.
		/// </summary>
		public const string GrindObstaclePath = "Obstacles/Obstacles/GrindKerbs/";
		public const string Grind_Section_Left_Right_Kerb = ("Obstacles/Obstacles/GrindKerbs/GrindLeftToRightKerb");
		public const string Grind_Section_Right_Left_Kerb = ("Obstacles/Obstacles/GrindKerbs/GrindRightToLeftKerb");
		public const string Grind_Section_Down_Kerb = ("Obstacles/Obstacles/GrindKerbs/GrindSectionDownKerb");
		public const string Grind_Section_High_Kerb = ("Obstacles/Obstacles/GrindKerbs/GrindSectionHighKerb");
		public const string Grind_Section_Kerb = ("Obstacles/Obstacles/GrindKerbs/GrindSectionKerb");
		public const string Grind_Section_Up_Kerb = ("Obstacles/Obstacles/GrindKerbs/GrindSectionUpKerb");


		//Gran Obstacles
		
		public const string GranObstaclePath = "Obstacles/Gran Obstacles/";
		
		/// <summary>
		/// These names contain spaces and mixed case, so they must match the asset names in the
		/// Gran Obstacles folder character for character.
		/// </summary>
		public const string AmericanFootballer = "Obstacles/Gran Obstacles/American Footballer";
		public const string Banana = "Obstacles/Gran Obstacles/Banana Big";
		public const string Burger = "Obstacles/Gran Obstacles/Burger";
		public const string CoffeeDead = "Obstacles/Gran Obstacles/Coffee Dead";
		public const string CoffeeWaving = "Obstacles/Gran Obstacles/Coffee Waving";
		public const string FatMan = "Obstacles/Gran Obstacles/FatMan";
		public const string RoadWorks = "Obstacles/Gran Obstacles/Road Works";
		public const string TRex = "Obstacles/Gran Obstacles/Trex";

		
	}

	#endregion
	
	#region window sizes
	
	public const int HierarchyWidth = 240;
	public const int InspectorWidth = 270;
	public const int InspectorHeight = 700;
    public const int HeirarchyTabSize = 20;
	
	public const int ToolboxWidth = 75;
	public const int WindowHeaderHeight = 32;
	
	public const int ExplorerWidth = 270;
	public const int ExplorerHeight = 400;
	
	public const int DialogWidth = 400;
	public const int DialogHeight = 150;
	public const int CoinDialogWidth = 200;

	#endregion
	
	#region camera constants

	public const float CameraHeightDamping = 20f;
	public const float CameraDistanceDamping = 20f;
	public const float CameraRotationDamping = 20f;
	
	public const float CameraDefaultHeight = 30f;
	public const float CameraDefaultDistance = 30f;
	public const float CameraRotationSpeed = 140;
	public const float CameraZoomSpeed = 1f;
	
	#endregion
	
	#region object movement constants
	
	// Movement constants, dynamic.
	public static KeyCode CreateAndSelectModifier = KeyCode.LeftShift;
	/// <summary>
	/// Gridstep can change while the tool runs; GridStepDefault keeps the starting value of 1.5 so
	/// a reset can restore it.
	/// </summary>
	public static float Gridstep = 1.5f;
	public const float GridStepDefault = 1.5f;
	/// <summary>
	/// Colour channels run from 0 to 1, so this grid colour is a mid grey drawn at half opacity.
	/// </summary>
	public static Color GridColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public static Color LineObstaclePositionColor = new Color(1f, 1f, 0.5f, 1f);
    public static Color BoundsColor = new Color(0f, 1f, 0.5f, 1f);

	// Coin Settings
	public static float CoinHeightCurve = 0.8f;
	public static float CoinLength = 8f;
	public static int CoinNumberPerSpawn = 4;
	/// <summary>
	/// This delegate starts out null, and nothing in this class raises it. Subscribers hear of
	/// changes to the three coin fields only when the code that writes those fields invokes it, and
	/// that code must check for null first.
	/// </summary>
	public static Action OnCoinSettingsChanged;

	// Movement constants, static.
	public const float ObjectMoveSpeedZ = 8f;
	public const float ObjectMoveSpeedY = 2f;
	public const float ObjectMoveSpeedX = 4f;
	public const float ObjectMoveSpeedRot = 50f;
	
	/// <summary>
	/// The lane width equals GridStepDefault, so at the default grid setting one grid step moves an
	/// object by exactly one lane.
	/// </summary>
	public const float LaneWidth = 1.5f;

	#endregion
	
	#region warnings

	/// <summary>
	/// The warning threshold sits below the error threshold, which leaves a band from 25000 to
	/// 30000 polygons that can warn without failing.
	/// </summary>
	public const int PolyCountWarning = 25000;
	public const int PolyCountError = 30000;
	public const int MaxDebugLogs = 5000;

	#endregion
	
	#region Level Limits

	public const int NumTilesToCheckForLimits = 6;

	#endregion

	#region static styles

	private static GUIStyle m_LabelSelectedStyle = null;
	public static GUIStyle LabelSelectedStyle 
	{
		get 
		{
			// The style is built only on first use. GUI.skin is meant to be read during OnGUI, so
			// the first read of this property should come from GUI code.
			if(m_LabelSelectedStyle == null)
			{
                // If the font asset cannot be found, Resources.Load returns null. The style is
                // then still created from the label skin, just without a font of its own.
                m_LabelSelectedStyle = new GUIStyle(GUI.skin.label)
                {
                    font = (Font)Resources.Load("Editor/Fonts/OpenSans-ExtraBold"),
                };
			}
            
			
			return m_LabelSelectedStyle;
		}
	}

	private static GUIStyle m_ButtonRedStyle = null;
	public static GUIStyle ButtonRedStyle
	{
		get {
			if(m_ButtonRedStyle == null)
			{
				// The copy constructor takes every setting from the skin's button. Only the
				// normal-state text colour changes, so the hover and active states keep the skin's
				// own colours.
				m_ButtonRedStyle = new GUIStyle(GUI.skin.button);
				m_ButtonRedStyle.normal.textColor = Color.red;
			}
			return m_ButtonRedStyle;
		}
	}
	#endregion
	
	#region line materials

	private static Material m_LineMaterial = null;

	public static Material LineMaterial {
		get {
			// This is UnityEngine.Object equality, which treats a destroyed material as null, so
			// the material is rebuilt if it has been destroyed.
			if(m_LineMaterial == null){
				// The inline shader uses alpha blending and turns off depth writes, culling and
				// fog. It binds per-vertex colour, so lines drawn with it take each vertex's
				// colour and do not hide geometry drawn after them.
				m_LineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
				                              "SubShader { Pass {" +
				                              "     Blend SrcAlpha OneMinusSrcAlpha " +
				                              "    ZWrite Off Cull Off Fog { Mode Off } " +
				                              "    BindChannels {" +
				                              "      Bind \"vertex\", vertex Bind \"color\", color }" +
				                              "} } }");
				// HideAndDontSave keeps the material and its shader out of the hierarchy and out
				// of saved scenes, and stops scene unloads from freeing them, so the cached
				// reference stays valid between reads.
				m_LineMaterial.hideFlags = HideFlags.HideAndDontSave;
				m_LineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			
			return m_LineMaterial;
		}
	}
	
	#endregion
}
