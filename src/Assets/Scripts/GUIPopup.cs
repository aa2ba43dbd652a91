/*
 * Draws a drop-down choice with IMGUI layout. While closed it shows the selected item as a button;
 * a click makes this popup current, so the next pass lists every item in a one-column selection
 * grid. A pick or any mouse-up clears current and closes the list again.
 */
using UnityEngine;

public class GUIPopup 
{
    int selectedItemIndex;
    bool isVisible;
    bool isClicked;

    GUIPopup current;

    public GUIPopup()
    {

    }

    public int List(Rect box, GUIContent[] items, GUIStyle boxStyle, GUIStyle listStyle)
    {
        // Where in the list
        if (isVisible)
        {
            // Saving GUI.changed first lets the check below tell whether this grid made the
            // change, rather than an earlier control in the same pass.
            bool changedBefore = GUI.changed;
            selectedItemIndex = GUILayout.SelectionGrid(selectedItemIndex, items, 1, listStyle);
            if(GUI.changed && !changedBefore)
            {
                current = null;
            }
        }

        int controlId = GUIUtility.GetControlID(FocusType.Passive);
        switch(Event.current.GetTypeForControl(controlId))
        {
            case EventType.MouseUp:
                {
                    // This runs before the button below, so a mouse-up that is the button's own
                    // click can still set current again in the same event.
                    current = null;
                    break;
                }
        }

        // Show the button while the list is hidden
        if (!isVisible)
        {
            if (GUILayout.Button(items[selectedItemIndex]))
            {
                if (!isClicked)
                {
                    current = this;
                    isClicked = true;
                }
                else
                    isClicked = false;
            }
        }

        // Was clicked ?
        if (current == this)
        {
            isVisible = true;
        }
        else
        {
            isVisible = false;
            isClicked = false;
        }

        return selectedItemIndex;
    }
    public int GetSelectedItemIndex() { return selectedItemIndex; }
    public void SetSelectedItemIndex(int val) { selectedItemIndex = val; }

}
