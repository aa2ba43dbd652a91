/*
 * Edits a Vector3 as three float widgets in one row. Setting Position writes the new values into
 * the widgets' text. Each OnDraw reads back every widget's value, stores each component that
 * differs, and raises OnPositionChanged once per changed component.
 */
using System;
using UnityEngine;

public class REGUIVector3Widget
{
    Vector3 m_Position;

    private REGUIFloatWidget m_XWidget;
    private REGUIFloatWidget m_YWidget;
    private REGUIFloatWidget m_ZWidget;

    public Action<Vector3> OnPositionChanged;

    public REGUIVector3Widget()
    {
        m_XWidget = new REGUIFloatWidget( "X", 0.0f );
        m_YWidget = new REGUIFloatWidget( "Y", 0.0f );
        m_ZWidget = new REGUIFloatWidget( "Z", 0.0f );
    }

    /// <summary>
    /// Interface for the shortcut on the vector widget
    /// </summary>
    public Vector3 Position
    {
        get
        {
            return m_Position;
        }

        set
        {
            // Rewriting only on a real change keeps re-assigning the same vector each frame from
            // resetting text the user is typing.
            if (m_Position != value)
            {
                m_Position = value;
                UpdateStrings();
            }
        }
    }

    /// <summary>
    /// Internal Function to send the event
    /// </summary>
    /// <param name="pos"></param>
    private void SendOnPositionChanged(Vector3 pos)
    {
        // With no subscribers the change is still stored, and no event is raised.
        if (OnPositionChanged != null)
        {
            OnPositionChanged(pos);
        }
    }

    public void UpdateStrings()
    {
        m_XWidget.SetValue( Position.x );
        m_YWidget.SetValue( Position.y );
        m_ZWidget.SetValue( Position.z );
    }

    public void OnDraw()
    {
    	GUILayout.BeginHorizontal();

        float posChangeX = m_XWidget.OnDraw();
        if (posChangeX != Position.x)
        {
            // This writes the field directly, not through the setter, so the widget text is not
            // rewritten. If X goes from 1 to 3, the event gets (3, y, z).
            m_Position.x = posChangeX;
            SendOnPositionChanged( Position );
        }
        float posChangeY = m_YWidget.OnDraw();
        if (posChangeY != Position.y)
        {
            m_Position.y = posChangeY;
            SendOnPositionChanged( Position );
        }
        float posChangeZ = m_ZWidget.OnDraw();
        if (posChangeZ != Position.z)
        {
            m_Position.z = posChangeZ;
            SendOnPositionChanged( Position );
        }

        GUILayout.EndHorizontal();
    }
    
}
