using UnityEngine;

// Scales the layouts made for the 1136 x 640 screen to the screen the game runs on.
public static class DrawingSettings
{
    public const float DesignWidth = 1136f;
    public const float DesignHeight = 640f;

    public static float WidthMultiplier = 1f;
    public static float HeightMultiplier = 1f;

    public static void DetectDimensions()
    {
        WidthMultiplier = Screen.width / DesignWidth;
        HeightMultiplier = Screen.height / DesignHeight;
    }
}
