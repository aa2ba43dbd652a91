// Stand-in for the AdMob bridge (AVAdMobManager): shows no ads; records what it is asked.
using UnityEngine;

public class AVAdMobManager
{
    static AVAdMobManager s_Instance;
    public static AVAdMobManager Instance { get { return s_Instance ?? (s_Instance = new AVAdMobManager()); } }

    internal bool BannerShown { get; private set; }
    internal int InterstitialRequests { get; private set; }

    public void CreateAdMobInterstitials() { Debug.Log("AdMob: create interstitials (no ads)"); }
    public void ShowBanner() { BannerShown = true; Debug.Log("AdMob: show banner (no ads)"); }
    public void HideBanner() { BannerShown = false; Debug.Log("AdMob: hide banner"); }
    /// <summary>
    /// Only counts and logs the request; unlike the real bridge, no interstitial is shown.
    /// </summary>
    public void ShowAbMobIntersitial() { InterstitialRequests++; Debug.Log("AdMob: show interstitial #" + InterstitialRequests + " (no ads)"); }
    public float GetAdvertHeight() { return 0f; }
    public override string ToString() { return "AVAdMobManager (stand-in: no ads)"; }
}
