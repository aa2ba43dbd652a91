/*
 * Holds one tile's data: spawn range, name, cell type, coin positions and curves, powerups,
 * obstacles, camera effect name, and a segment name that defaults to empty.
 */
using UnityEngine;


public class AVTile {
    public float MinSpawn;
    public float MaxSpawn;
    public string Name;
    public enCellType Type;
    public Vector3[] CoinLocations;
    public AVCoinCurveDefinition[] CoinCurves;
    public AVPowerupDefinition[] Powerups;
    public AGObstacleDefinition[] Obstacles;
    public string CameraEffect;
    public string Segment = string.Empty;

    /// <summary>
    /// One shared Run tile with no content; any change to it is seen by every user.
    /// </summary>
    public static AVTile StraightEmpty = new AVTile(){Name = "Straight empty", Type = enCellType.Run};
}
