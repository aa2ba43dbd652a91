// Stand-in for the billing bridge (AVInAppUnity): no store; purchases go unpaid and are only recorded, restores find nothing.
using System.Collections.Generic;
using UnityEngine;

public class AVInAppUnity
{
    static AVInAppUnity s_Instance;
    public static AVInAppUnity Instance { get { return s_Instance ?? (s_Instance = new AVInAppUnity()); } }

    internal readonly List<AVInAppID> RequestedPurchases = new List<AVInAppID>();
    internal int RestoreRequests { get; private set; }

    public void RequestPurchasePrices() { Debug.Log("Billing: price request (no store, prices stay empty)"); }
    public void RequestPurchase(AVInAppID id)
    {
        RequestedPurchases.Add(id);
        Debug.Log("Billing: purchase requested: " + (id == null ? "null" : id.ProductId) + " (no store, not bought)");
    }
    public void RestorePurchases() { RestoreRequests++; Debug.Log("Billing: restore requested (nothing to restore)"); }
}
