/// <summary>
/// Callback type with no arguments, for a completed in-app purchase.
/// </summary>
public delegate void InAppBoughtFunction();
