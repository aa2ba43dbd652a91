/*
 * Describes one powerup placement: type, position and spawn chance.
 */
using UnityEngine;

public class AVPowerupDefinition {
public PowerUpType Type;
    public Vector3 Position;
    public bool UseGlobalChance = false;
    public float Chance = 100f;

}
