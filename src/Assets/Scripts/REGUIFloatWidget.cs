/*
 * Shows a labelled text area for one float and keeps the last parsed value. The text is parsed
 * only once the field has lost keyboard focus and differs from the text last parsed, so half-typed
 * input never changes what OnDraw returns. Pressing Enter clears focus, which brings on that
 * parse.
 */
using UnityEngine;
public class REGUIFloatWidget
{
    private string  m_TextString;
    private string  m_PreviousTextString;
    private string  m_UniqueName;
    private string  m_Name;
    private float   m_Value;

    public REGUIFloatWidget(string name, float defaultValue)
    {
        SetValue(defaultValue);
        m_Name = name;

        m_UniqueName = "REGUIFloatWidget" + name + Random.Range(0, 999999999);
        m_PreviousTextString = string.Empty;
    }

    public float OnDraw()
    {
        GUILayout.BeginHorizontal();
        REUtility.Label(m_Name + ":");

        // Each draw takes the next value of the shared REUtility.DrawCalls counter for the control
        // name, and the focus checks below compare against that same name.
        m_UniqueName = "REGUIFloatWidget" + REUtility.DrawCalls;
        ++REUtility.DrawCalls;

        GUI.SetNextControlName(m_UniqueName);
        m_TextString = GUILayout.TextArea(m_TextString, GUILayout.Width(46));

        GUILayout.EndHorizontal();

        //Listen for ENTER
        if (GUI.GetNameOfFocusedControl() == m_UniqueName)
        {
            bool boolTryToUnFocus = false;
            // A text area takes Enter as a newline, so a newline here is stripped and treated like
            // pressing Enter.
            if (m_TextString.Contains(System.Environment.NewLine))
            {
                boolTryToUnFocus = true;
                m_TextString = m_TextString.Replace(System.Environment.NewLine, string.Empty);
            }
            if(Event.current.keyCode == KeyCode.Return
                || Event.current.keyCode == KeyCode.KeypadEnter)
            {
                boolTryToUnFocus = true;
            }

            if (boolTryToUnFocus)
            {
                GUI.FocusControl(string.Empty);
            }
        }

        //When we lose focus, try to parse the text
        if (GUI.GetNameOfFocusedControl() != m_UniqueName
            && m_PreviousTextString != m_TextString)
        {
            ParseTextValue(m_TextString);
        }

        return m_Value;
    }

    public void SetValue(float val)
    {
        m_Value = val;
        // m_PreviousTextString is left as it was, so the next unfocused draw may parse this text
        // again. For 2.5 that parse gives back 2.5.
        m_TextString = m_Value.ToString();
    }

    public float GetValue()
    {
        return m_Value;
    }

    private void ParseTextValue(string text)
    {
        m_TextString = text;

        float result = 0.0f;

        // On a failed parse m_Value is kept, but the bad text is still recorded as parsed, so it
        // stays shown and is not parsed again until edited.
        if (float.TryParse(m_TextString, out result))
        {
            m_Value = result;
        }
        m_PreviousTextString = m_TextString;
    }
}
