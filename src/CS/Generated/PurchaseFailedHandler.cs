/// <summary>
/// Callback receiving the AVInAppID of an in-app purchase that failed.
/// </summary>
public delegate void PurchaseFailedHandler(AVInAppID id);
