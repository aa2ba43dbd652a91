/*
 * Keeps one window per subclass in a shared registry; GetWindow makes each one lazily and gives it
 * a unique GUI id from a running counter. DrawAllWindows draws every open window with GUI.Window,
 * which runs DrawWindow for the contents and hands back the dragged rect. The static Report
 * methods push refreshes and screen size changes to every registered window.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RunEdit
{
    // A floating editor window: one of each kind, drawn by DrawAllWindows while open, dragged by its title strip, closed by its X.
    public class BaseWindow
    {
        private static Dictionary<Type, BaseWindow> m_Windows = new Dictionary<Type, BaseWindow>();
        /// <summary>
        /// Never reset, so windows made after DestroyAllWindows get fresh ids.
        /// </summary>
        private static int m_NextWindowId = 1000;

        protected string m_WindowName = String.Empty;
        protected Rect m_WindowRect = new Rect(200.0f, 200.0f, 300.0f, 200.0f);
        /// <summary>
        /// The drag strip covers 275 of the default 300 width, leaving room for the close button.
        /// </summary>
        protected Rect m_DragAreaRect = new Rect(0, 0, 275.0f, 28.0f);
        protected Rect m_ScrollViewRect;
        protected Vector2 m_ScrollVector;
        protected Vector2 m_CurrentMousePos;
        protected REMain m_MainInstance;

        private Rect m_CloseButtonRect;
        private readonly int m_WindowId;
        private bool m_IsOpen;

        public BaseWindow()
        {
            m_MainInstance = REMain.Instance;
            m_WindowId = m_NextWindowId++;
            UpdateCloseButtonRect();
        }

        public static T GetWindow<T>() where T : BaseWindow, new()
        {
            BaseWindow window;
            if (!m_Windows.TryGetValue(typeof(T), out window))
            {
                window = new T();
                m_Windows[typeof(T)] = window;
            }
            return (T)window;
        }

        public static void ReportRefreshRequired()
        {
            foreach (BaseWindow window in m_Windows.Values)
            {
                window.OnRequiresRefresh();
            }
        }

        // Keeps every window on the screen after its size changed.
        public static void ReportResolutionChange()
        {
            foreach (BaseWindow window in m_Windows.Values)
            {
                // On a screen 800 wide, a window at x 700 that is 300 wide moves to x 500; a
                // window wider than the screen goes to 0.
                window.m_WindowRect.x = Mathf.Max(0.0f, Mathf.Min(window.m_WindowRect.x, Screen.width - window.m_WindowRect.width));
                window.m_WindowRect.y = Mathf.Max(0.0f, Mathf.Min(window.m_WindowRect.y, Screen.height - window.m_WindowRect.height));
            }
        }

        public static void DrawAllWindows()
        {
            // Iterates over a copy so a window that opens another one during its draw, adding to
            // the registry, does not break the loop.
            foreach (BaseWindow window in new List<BaseWindow>(m_Windows.Values))
            {
                if (window.m_IsOpen)
                {
                    window.m_WindowRect = GUI.Window(window.m_WindowId, window.m_WindowRect, window.DrawWindow, window.m_WindowName);
                }
            }
        }

        public static void DestroyAllWindows()
        {
            m_Windows.Clear();
        }

        protected void UpdateCloseButtonRect()
        {
            // For a 300-wide window the X spans 276 to 296, just right of the drag strip; call
            // this again after changing the width.
            m_CloseButtonRect = new Rect(m_WindowRect.width - 24.0f, 4.0f, 20.0f, 20.0f);
        }

        public virtual void Open()
        {
            m_MainInstance = REMain.Instance;
            m_IsOpen = true;
        }

        protected virtual void OnRequiresRefresh()
        {
        }

        private void DrawWindow(int id)
        {
            // Inside GUI.Window this position is in window-local coordinates.
            m_CurrentMousePos = Event.current.mousePosition;
            _DrawWindow(id);
            // Called after the contents so controls inside the strip, such as the X, take their
            // clicks first.
            GUI.DragWindow(m_DragAreaRect);
        }

        protected virtual void _DrawWindow(int id)
        {
            REUtility.Label(m_WindowName);
            if (GUI.Button(m_CloseButtonRect, "X"))
            {
                Close();
            }
        }

        protected void Close()
        {
            m_IsOpen = false;
        }
    }
}
