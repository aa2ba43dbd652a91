/*
 * A movable 500 by 300 window that, on every GUI pass, lists each entry of REMain.DebugLogs as its
 * type and message inside a scroll box.
 */
using System;
using UnityEngine;

namespace RunEdit
{
    // The editor's log: every message logged while it runs, newest last.
    public class DebugLogWindow : BaseWindow
    {
        public DebugLogWindow()
        {
            m_WindowName = "Debug Log";
            // Pinned to the bottom of the screen, with its right edge stopping where the hierarchy
            // panel of RESettings.HierarchyWidth begins.
            m_WindowRect = new Rect(Screen.width - RESettings.HierarchyWidth - 500.0f, Screen.height - 300.0f, 500.0f, 300.0f);
            m_DragAreaRect = new Rect(0, 0, 475.0f, 28.0f);
            UpdateCloseButtonRect();
        }

        protected override void _DrawWindow(int id)
        {
            base._DrawWindow(id);
            // The scroll position is kept in m_ScrollVector between passes, so the list stays
            // scrolled where the user left it.
            m_ScrollVector = GUILayout.BeginScrollView(m_ScrollVector, GUI.skin.box);
            foreach (RELog log in REMain.DebugLogs)
            {
                REUtility.Label(log.LType + ": " + log.Message);
            }
            GUILayout.EndScrollView();
        }
    }
}
