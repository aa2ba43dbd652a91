/*
 * A window of three number fields, filled from RESettings each time it opens. On any redraw where
 * a field differs from RESettings, all three values are written back together and
 * OnCoinSettingsChanged is raised once, if a listener is set.
 */
using System;
using UnityEngine;

namespace RunEdit
{
    // The coin settings every coin set is laid with; the coin sets are laid again when they change.
    public class GlobalCoinSettingsWindow : BaseWindow
    {
        private REGUIFloatWidget m_HeightCurve;
        private REGUIFloatWidget m_Length;
        private REGUIFloatWidget m_NumberPerSpawn;

        public GlobalCoinSettingsWindow()
        {
            m_WindowName = "Coin Settings";
            m_WindowRect = new Rect(RESettings.ToolboxWidth, 200.0f, 270.0f, 160.0f);
            m_DragAreaRect = new Rect(0, 0, 245.0f, 28.0f);
            UpdateCloseButtonRect();
        }

        public override void Open()
        {
            // The widgets are made anew on each Open, so they start from the current RESettings
            // values rather than from whatever the widgets held before.
            m_HeightCurve = new REGUIFloatWidget("Height Curve", RESettings.CoinHeightCurve);
            m_Length = new REGUIFloatWidget("Length", RESettings.CoinLength);
            m_NumberPerSpawn = new REGUIFloatWidget("Coins", RESettings.CoinNumberPerSpawn);
            base.Open();
        }

        protected override void _DrawWindow(int id)
        {
            base._DrawWindow(id);
            float heightCurve = m_HeightCurve.OnDraw();
            float length = m_Length.OnDraw();
            // The coin count is truncated to an int before it is compared and stored: a typed 4.7
            // becomes 4.
            int numberPerSpawn = (int)m_NumberPerSpawn.OnDraw();
            if (heightCurve != RESettings.CoinHeightCurve || length != RESettings.CoinLength || numberPerSpawn != RESettings.CoinNumberPerSpawn)
            {
                RESettings.CoinHeightCurve = heightCurve;
                RESettings.CoinLength = length;
                RESettings.CoinNumberPerSpawn = numberPerSpawn;
                if (RESettings.OnCoinSettingsChanged != null)
                {
                    RESettings.OnCoinSettingsChanged();
                }
            }
        }
    }
}
