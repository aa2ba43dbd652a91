/*
 * Draws a name field and one button; a click with a non-blank name queues the subclass's
 * OnNameChosen on the main instance's pending GUI operations, then clears the field and closes the
 * window.
 */
using System;
using UnityEngine;

namespace RunEdit
{
    // The dialogs that ask a name: a field, and a button that takes it and closes.
    public abstract class NameDialog : BaseWindow
    {
        protected string m_Name = String.Empty;
        private readonly string m_ButtonText;

        protected NameDialog(string windowName, string buttonText)
        {
            m_WindowName = windowName;
            m_ButtonText = buttonText;
            // A 300 by 120 rectangle centred on the screen.
            m_WindowRect = new Rect(Screen.width / 2 - 150.0f, Screen.height / 2 - 60.0f, 300.0f, 120.0f);
            UpdateCloseButtonRect();
        }

        protected abstract void OnNameChosen(string name);

        protected override void _DrawWindow(int id)
        {
            base._DrawWindow(id);
            REUtility.Label("Name:");
            m_Name = GUILayout.TextArea(m_Name);
            if (GUILayout.Button(m_ButtonText) && m_Name.Trim() != String.Empty)
            {
                // Kept in a local so the queued call still has the trimmed name after m_Name is
                // cleared.
                string chosen = m_Name.Trim();
                m_MainInstance.PendingGUIOperations.Add(() => OnNameChosen(chosen));
                m_Name = String.Empty;
                Close();
            }
        }
    }
}
