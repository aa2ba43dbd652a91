// Stand-in for the Google Play Games bridge (AVGooglePlayInterface): never signed in; records sign-in and achievements requests.
using UnityEngine;

public static class AVGooglePlayInterface
{
    internal static int SignInRequests;
    internal static int AchievementsRequests;

    public static bool IsSignedIn() { return false; }
    public static bool HasSignedIn() { return false; }
    public static void SignIn() { SignInRequests++; Debug.Log("GooglePlay: sign-in requested (stays signed out)"); }
    public static void ShowAchievements() { AchievementsRequests++; Debug.Log("GooglePlay: achievements requested (not shown)"); }
}
