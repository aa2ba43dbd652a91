// Stand-in for Unity's Input: keys, mouse, touches and tilt, fed frame by frame by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Comma = 44, Minus = 45, Period = 46, Equals = 61,
        LeftBracket = 91, RightBracket = 93, A = 97, D = 100, E = 101, F = 102, O = 111, P = 112, Q = 113, R = 114, S = 115, W = 119,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightCommand = 309, LeftCommand = 310,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public TouchPhase phase { get; internal set; }
        internal Touch(int finger, Vector2 pos, Vector2 delta, TouchPhase phase) : this()
        {
            fingerId = finger; position = pos; deltaPosition = delta; deltaTime = PlayerLoop.FrameTime; this.phase = phase;
        }
    }

    public static class Input
    {
        // What the host holds down now, and what it has queued for coming frames (one entry a frame).
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly Queue<Touch[]> TouchFrames = new Queue<Touch[]>();
        internal static Vector3 Tilt;
        static HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Before = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static bool s_MouseBefore;

        internal static void BeginFrame()
        {
            s_Now = new HashSet<KeyCode>(Held);
            s_Touches = TouchFrames.Count > 0 ? TouchFrames.Dequeue() : new Touch[0];
        }
        internal static void EndFrame() { s_Before = s_Now; s_MouseBefore = MouseHeld; }
        internal static void Reset()
        {
            Held.Clear(); TouchFrames.Clear(); Tilt = Vector3.zero;
            s_Now = new HashSet<KeyCode>(); s_Before = new HashSet<KeyCode>(); s_Touches = new Touch[0]; s_MouseBefore = false;
        }

        public static bool GetKey(KeyCode key) { return s_Now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Now.Contains(key) && !s_Before.Contains(key); }
        /// <summary>
        /// This stub's GetAxis returns 0 for every axis name, unlike Unity, which returns the
        /// current value of the named axis from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static Vector3 acceleration { get { return Tilt; } }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        // The mouse follows the first finger, as Unity does on a touch screen.
        static bool MouseHeld { get { return s_Touches.Length > 0 && s_Touches[0].phase != TouchPhase.Ended && s_Touches[0].phase != TouchPhase.Canceled; } }
        public static Vector3 mousePosition { get { return s_Touches.Length > 0 ? (Vector3)s_Touches[0].position : Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && MouseHeld && !s_MouseBefore; }
    }
}
