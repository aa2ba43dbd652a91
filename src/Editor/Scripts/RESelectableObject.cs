/*
 * Unity component that, when clicked, makes its linked `REObject` the editor's selected hierarchy
 * object; a missing link logs an error instead.
 */
using UnityEngine;

public class RESelectableObject : MonoBehaviour
{
    public REBaseInstance REObject;

    void OnMouseDown()
    {
        if (REObject == null)
        {
            Debug.LogError("This selectable object has gone seriously wrong! (" + this.gameObject.name + ")");
            return;
        }

        AVDebug.Log("Selected " + REObject._GetHeirarchyName());
        
        REMain.Instance.SetSelectedHeirarchyObject(REObject);
    }
}
