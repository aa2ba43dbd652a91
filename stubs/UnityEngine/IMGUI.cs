// Stand-in for Unity's immediate-mode GUI (UnityEngine: GUI, GUILayout, GUIUtility, GUILayoutUtility, Event, GUIStyle, GUIContent, GUISkin): nothing is drawn; each pass records the texts of its labels and controls, and a control answers the click or typing the host queued for its text.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FocusType { Passive = 2 }
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7, Layout = 8 }

    public sealed class Event
    {
        static readonly Event s_Current = new Event();
        public static Event current { get { return s_Current; } }
        public Vector2 mousePosition = new Vector2(-1f, -1f);
        public KeyCode keyCode;
        public EventType type = EventType.Repaint;
        public EventType GetTypeForControl(int controlID) { return type; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public Font font;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; font = other.font; }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Always 0, while Unity hands out a distinct ID for each control in a pass.
        /// </summary>
        public static int GetControlID(FocusType focus) { return 0; }
    }

    public static class GUILayoutUtility
    {
        /// <summary>
        /// Always the same 1 by 1 rectangle at the origin, while Unity returns the rectangle of the
        /// control laid out last.
        /// </summary>
        public static Rect GetLastRect() { return new Rect(0, 0, 1, 1); }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        // What the host has queued: clicks on the control drawn with a text, and text typed into the focused field.
        internal static readonly List<string> PendingClicks = new List<string>();
        internal static string PendingTyping;
        internal static List<string> LastFrame = new List<string>();
        static List<string> s_Pass = new List<string>();
        static string s_NextName = "", s_Focused = "", s_FocusedField;
        static GUISkin s_Skin;

        public static Color color = Color.white;
        public static bool changed;
        public static GUISkin skin
        {
            get { return s_Skin ?? (s_Skin = new GUISkin()); }
            set { s_Skin = value; }
        }

        internal static void BeginFrame() { s_Pass = new List<string>(); }
        internal static void EndFrame() { LastFrame = s_Pass; PendingClicks.Clear(); }
        internal static void Reset() { PendingClicks.Clear(); PendingTyping = null; LastFrame = new List<string>(); s_Pass = new List<string>(); s_FocusedField = null; }

        internal static void Record(string shown) { s_Pass.Add(shown); }

        // A click queued for this text (or, failing an exact match, for its start) lands on the first control drawn with it.
        internal static bool Clicked(string text)
        {
            text = text ?? "";
            int at = PendingClicks.IndexOf(text);
            if (at < 0) at = PendingClicks.FindIndex(c => c.Length > 0 && text.StartsWith(c));
            if (at < 0) return false;
            PendingClicks.RemoveAt(at);
            changed = true;
            return true;
        }

        internal static string Field(string text)
        {
            string id = s_NextName != "" ? s_NextName : text;
            s_NextName = "";
            if (Clicked(text)) { s_FocusedField = id; s_Focused = id; }
            // Queued typing replaces the field's whole text, unlike Unity, which edits it key by
            // key at the cursor.
            if (PendingTyping != null && s_FocusedField == id) { text = PendingTyping; PendingTyping = null; changed = true; }
            Record("{" + text + "}");
            return text;
        }

        public static void Label(Rect position, string text) { Record(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record(text); }
        public static bool Button(Rect position, string text) { Record("[" + text + "]"); return Clicked(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
        public static void DrawTexture(Rect position, Texture image) { }
        /// <summary>
        /// The window's function runs at once and its rectangle comes back as given, so windows
        /// never move; Unity returns the rectangle moved by dragging, which DragWindow here never
        /// does.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Record(text); func(id); return clientRect; }
        public static void DragWindow(Rect position) { }
        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return value; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void SetNextControlName(string name) { s_NextName = name ?? ""; }
        public static string GetNameOfFocusedControl() { return s_Focused; }
        public static void FocusControl(string name) { s_Focused = name ?? ""; s_FocusedField = name; }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); }
        /// <summary>
        /// Returns true in any pass that has a queued click for its text, whatever
        /// Event.current.type is, while Unity's button returns true when the mouse is released over
        /// it.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { GUI.Record("[" + text + "]"); return GUI.Clicked(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(text, options); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            GUI.Record((value ? "[x] " : "[ ] ") + text);
            return GUI.Clicked(text) ? !value : value;
        }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content.text, options); }
        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, GUIStyle style)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                GUI.Record("[" + contents[i].text + "]");
                if (GUI.Clicked(contents[i].text)) selected = i;
            }
            return selected;
        }
    }
}
