/*
 * Maps each kind of track cell to the tile prefab it is built from, fetching each prefab by
 * resource path from BMXEnvironmentManager.Instance, which must exist before any call. Kinds that
 * have a park version read GameData.CurrentSubTheme at the moment of the call, so a theme change
 * affects only tiles requested after it. Other kinds always return the same city path. The
 * randomised kinds pick evenly among two or three paths with UnityEngine.Random, so repeat runs
 * match only when that generator is seeded the same way.
 */
using UnityEngine;

// Picks the tile prefab each kind of cell is built from, in the city or in the park.
public static class BMXEnvironmentHelper
{
    private static GameObject Get(string path)
    {
        return BMXEnvironmentManager.Instance.GetPrefab(path);
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so each path is equally likely;
    /// at least one path is needed, or paths[0] is out of range.
    /// </summary>
    private static GameObject GetRandom(params string[] paths)
    {
        return Get(paths[Random.Range(0, paths.Length)]);
    }

    /// <summary>
    /// Read on every call rather than cached, so the result follows the current sub-theme.
    /// </summary>
    private static bool InPark
    {
        get { return GameData.CurrentSubTheme == enCellSubTheme.Park; }
    }

    public static GameObject GetStartTile(bool first, stCell cell)
    {
        // first picks the tile for the very first start cell; any other start cell gets the plain
        // start tile.
        return Get(first ? ResourcePaths.EnvPrefabs.New_York_StartTileFirst : ResourcePaths.EnvPrefabs.New_York_StartTile);
    }

    // A crossroad only where the next cell is not a straight one.
    public static GameObject GetRandomStraightTile(stCell cell, bool nextIsRun)
    {
        // In the park nextIsRun plays no part: one of two park straights, half the time each.
        if (InPark)
        {
            return GetRandom(ResourcePaths.EnvPrefabs.Park_Straight_1, ResourcePaths.EnvPrefabs.Park_Straight_2);
        }
        if (!nextIsRun)
        {
            return Get(ResourcePaths.EnvPrefabs.New_York_StraightCross);
        }
        // Each of the three city straights has a one-in-three chance.
        return GetRandom(ResourcePaths.EnvPrefabs.New_York_Straight1, ResourcePaths.EnvPrefabs.New_York_Straight2, ResourcePaths.EnvPrefabs.New_York_Straight3);
    }

    public static GameObject GetRandomGliderTile(stCell cell)
    {
        // Always a city tile, even in the park.
        return GetRandom(ResourcePaths.EnvPrefabs.New_York_Straight1_For_Glider, ResourcePaths.EnvPrefabs.New_York_Straight2_For_Glider, ResourcePaths.EnvPrefabs.New_York_Straight3_For_Glider);
    }

    public static GameObject GetSmallBridge(stCell cell)
    {
        return Get(InPark ? ResourcePaths.EnvPrefabs.Park_Straight_1_Bridge : ResourcePaths.EnvPrefabs.New_York_Drawbridge);
    }

    public static GameObject GetCityBridge(stCell cell, enCellType type)
    {
        // Each lane bridge type has its own tile; every other cell type gets the general bridge.
        switch (type)
        {
            case enCellType.Bridge_Left_Lane:
                return Get(ResourcePaths.EnvPrefabs.New_York_Bridge_Left);
            case enCellType.Bridge_Middle_Lane:
                return Get(ResourcePaths.EnvPrefabs.New_York_Bridge_Middle);
            case enCellType.Bridge_Right_Lane:
                return Get(ResourcePaths.EnvPrefabs.New_York_Bridge_Right);
            case enCellType.Bridge_Two_Lane:
                return Get(ResourcePaths.EnvPrefabs.New_York_Bridge_Double);
            default:
                return Get(ResourcePaths.EnvPrefabs.New_York_Bridge);
        }
    }

    public static GameObject GetRoadBridge(stCell cell, enCellType type)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_RoadBridge);
    }

    public static GameObject GetBrokenBridge(stCell cell, enCellType type)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Broken_Bridge);
    }

    public static GameObject GetBrokenBridgeCenter(stCell cell, enCellType type)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Broken_Bridge_Center);
    }

    public static GameObject GetBrokenBridgeLeft(stCell cell, enCellType type)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Broken_Bridge_Left);
    }

    public static GameObject GetBrokenBridgeRight(stCell cell, enCellType type)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Broken_Bridge_Right);
    }

    public static GameObject GetTunnelStart(stCell cell)
    {
        return Get(InPark ? ResourcePaths.EnvPrefabs.Park_Tunnel_Start : ResourcePaths.EnvPrefabs.New_York_Tunnel_Start);
    }

    public static GameObject GetTunnelSection(stCell cell)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Tunnel_Section);
    }

    public static GameObject GetRandomHillTile(stCell cell)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Hill1);
    }

    public static GameObject GetRandomMegaRampTile(stCell cell)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_MegaRamp1);
    }

    public static GameObject GetRandomMegaRampStartTile(stCell cell)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_MegaRampStart1);
    }

    public static GameObject GetCityBridgeStart(stCell cell)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Bridge_Start);
    }

    public static GameObject GetCityBridgeEnd(stCell cell)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Bridge_End);
    }

    /// <summary>
    /// Park start and section tiles exist, but GetCityUnderpassEnd always returns the city end
    /// tile.
    /// </summary>
    public static GameObject GetUnderpassStart(stCell cell)
    {
        return Get(InPark ? ResourcePaths.EnvPrefabs.Park_Underpass_Start : ResourcePaths.EnvPrefabs.New_York_Underpass_Start);
    }

    public static GameObject GetCityUnderpassEnd(stCell cell)
    {
        return Get(ResourcePaths.EnvPrefabs.New_York_Underpass_End);
    }

    public static GameObject GetUnderpassSection(stCell cell)
    {
        return Get(InPark ? ResourcePaths.EnvPrefabs.Park_Underpass_Section : ResourcePaths.EnvPrefabs.New_York_Underpass_Section);
    }
}
