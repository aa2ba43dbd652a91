using UnityEngine;

public class EditorGUIWidget
{
    public EditorGUIWidget()
    {

    }
    
    /// <summary>
    /// Interface for a float area that takes a string.  Provides output as a float 
    /// </summary>
    /// <param name="title">The title in front of the textbox</param>
    /// <param name="textBoxText">The text that the user is typing.</param>
    /// <param name="defaultVal">Returned when the text is unchanged or not a number</param>
    /// <returns>The parsed value, or the default</returns>
    public static float FloatArea(string title, ref string textBoxText, float defaultVal)
    {
        // Called once per GUI pass; the caller keeps the text through ref and must store the
        // returned value, because unchanged text returns defaultVal.
        GUILayout.BeginHorizontal();
        REUtility.Label(title + ":");
        string tempText = GUILayout.TextArea(textBoxText, GUILayout.Width(46));

        GUILayout.EndHorizontal();
        // Parsing happens only on the pass where the text changed; text that is not a number also
        // falls through to defaultVal.
        if (tempText != textBoxText)
        {
            textBoxText = tempText;
            float result = 0;
            // Parse it.
            if (float.TryParse(textBoxText, out result))
                return result;
        }
        return defaultVal;
    }
}
