/// <summary>
/// Callback type with no arguments, for a GUI button action.
/// </summary>
public delegate void GUIButtonFunction();
