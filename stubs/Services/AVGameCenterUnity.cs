// Stand-in for the Game Center bridge (AVGameCenterUnity): never signed in; records sign-in requests.
using UnityEngine;

public static class AVGameCenterUnity
{
    internal static int SignInRequests;

    public static bool IsSignedIn() { return false; }
    public static bool HasSignedIn() { return false; }
    public static void SignIn() { SignInRequests++; Debug.Log("GameCenter: sign-in requested (stays signed out)"); }
}
