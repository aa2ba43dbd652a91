using UnityEngine;

/// <summary>
/// The base instance that allows all instance data to be drawn through some common interface.
/// </summary>
public class REBaseInstance
{

    public bool _Expanded = false;
    public bool _Selected = false;

    /// <summary>
    /// Counts only this object; the base total ignores children, so a parent must override
    /// _GetPolyCountIncludingChildren to include them.
    /// </summary>
    public int _PolyCount = 0;


    protected Vector2 _InspectorScrollVector = Vector2.zero;

    /// <summary>
    /// Zero-arg constructor
    /// </summary>
    public REBaseInstance()
    {

    }

    //Functions for getting and setting EDITOR DATA

    /// <summary>
    /// Level editor function for drawing gui in the lower-left hierarchy window
    /// </summary>
    /// <returns></returns>
    public virtual void _DrawGUIInHierarchy(int level)
    {

    }

    /// <summary>
    /// Level editor function for drawing gui that has been expanded from the lower-left hierarchy window
    /// </summary>
    /// <returns></returns>
    public virtual void _DrawExpandedGUI(int level)
    {

    }

    /// <summary>
    /// Level editor function for drawing gui in the upper-right inspector window
    /// </summary>
    /// <returns></returns>
    public virtual bool _DrawInspectorWindow()
    {
        return false;
    }

    /// <summary>
    /// Should be overridden in your subclass.  This function is called in the level editor when the window is resized.
    /// </summary>
    public virtual void _OnScreenSizeChanged()
    {

    }

    /// <summary>
    /// Level editor function to draw a unified header for all inspector windows
    /// </summary>
    /// <param name="inspectorName"></param>
    protected virtual void _DrawInspectorHeader(string inspectorName)
    {
        // The header is placed left of the hierarchy column, InspectorHeight above the bottom
        // edge. Example: a 1920-wide screen with HierarchyWidth 300 and InspectorWidth 400 puts it
        // at x 1220.
        GUILayout.BeginArea(new Rect(Screen.width - RESettings.HierarchyWidth - RESettings.InspectorWidth, Screen.height - RESettings.InspectorHeight, RESettings.InspectorWidth, RESettings.WindowHeaderHeight), GUI.skin.box);
        GUILayout.BeginHorizontal();
        REUtility.Label(inspectorName, RESettings.LabelSelectedStyle);

        if (GUILayout.Button("_", GUILayout.Width(24)))
        {
            // Deselection is queued in PendingGUIOperations instead of being run inside this draw
            // call; the delegate captures this instance.
            REMain.Instance.PendingGUIOperations.Add(delegate()
            {
                REMain.Instance.UnselectObjectIfSelected( this );
            });
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }



    
    /// <summary>
    /// Returns the name of this object to display in hierarchy
    /// </summary>
    /// <returns></returns>
    public virtual string _GetHeirarchyName()
    {
        return "Heirarchy Object";
    }

    /// <summary>
    /// Query this to update interface data
    /// </summary>
    /// <returns></returns>
    public virtual void _UpdateGUIWidgets()
    {

    }

    /// <summary>
    /// Query this to tell us whether or not we are selected in the heirarchy window
    /// </summary>
    /// <returns></returns>
    protected bool _IsSelectedInHierarchy()
    {
        // Selection is asked of REMain; the _Selected field is not read here.
        return REMain.Instance.IsObjectSelected( this );
    }

    /// <summary>
    /// Can be overridden by the sub-class.  A message that the object was clicked in the heirarchy.
    /// </summary>
    /// <returns></returns>
    public virtual void _OnClickedInHeirarchy()
    {
        // Selection is queued the same way, so an override that does not call the base never
        // becomes selected.
        REMain.Instance.PendingGUIOperations.Add( delegate()
        {
            REMain.Instance.SetSelectedHeirarchyObject( this );
        } );
    }

    /// <summary>
    /// Can be overridden by the sub-class.  A message that the object gained focus in the heirarchy.
    /// </summary>
    /// <returns></returns>
    public virtual void _OnGainedFocusInHeirarchy()
    {
        // Gaining focus reruns the resize handler so anything laid out there matches the current
        // screen size.
        _OnScreenSizeChanged();
    }

    /// <summary>
    /// Can be overridden by the sub-class.  A message that the object lost focus in the heirarchy.
    /// </summary>
    /// <returns></returns>
    public virtual void _OnLostFocusInHeirarchy()
    {

    }

    /// <summary>
    /// Called by the level editor when the level editor starts, or when a tile is added.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public virtual void _AddToScene(GameObject parent, Vector3 position)
    {
    }

    /// <summary>
    /// Set our position relative to our parent object.
    /// </summary>
    /// <param name="position">the position, relative to the parent.</param>
    /// <returns></returns>
    public virtual void _SetPosition(Vector3 position)
    {
    }

    /// <summary>
    /// Called when we need to remove this from the current scene (usually because a tile is no longer needed.)
    /// </summary>
    /// <returns></returns>
    public virtual void _RemoveFromScene()
    {
    }

    /// <summary>
    /// This should be overridden by a sub-class to re-set it's positioning when moved.
    /// In this case, the position came from the parent object.
    /// </summary>
    /// <returns></returns>
    public virtual void _RefreshPositions()
    {

    }

    public virtual Vector3 _GetWorldPosition()
    {
        // The base reports the origin when a subclass does not override this.
        return Vector3.zero;
    }

    public virtual void _OnPostRender()
    {

    }

    public virtual Transform GetCurrentTransform()
    {
        // The base has no transform, so callers must handle null.
        return null;
    }
    public virtual void RemoveChild(REBaseInstance obj)
    {

    }
    public virtual int _GetPolyCountIncludingChildren()
    {
        return _PolyCount;
    }
    /// <summary>
    /// Both overloads do nothing here; only a subclass that overrides one copies data of that type.
    /// </summary>
    public virtual void Duplicate(RECoinSetData data) { }
    public virtual void Duplicate(RECoinCurveData data) { }
    public virtual void _Refresh() { }
    public virtual void _Update(float dt) { }

    public virtual void _SetDirty() { }

}
