/*
 * Serializable description of one obstacle: its type, position and rotation node paths with a wrap
 * mode and speeds, the z distances at which movement and rotation start, coin spots, and animation
 * and sound choices. DEFAULT defers to the mesh's own override defaults.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AGObstacleDefinition
{
    public enum AnimationType
    {
        HIT_LARGE,
        HIT_MOVING,
        HIT_DUCK,
        HIT_JUMP,
        DEFAULT,
        HIT_BANANA,
        SWIM

    }

    public enum IdleSound
    {
        DEFAULT,
        BUS_STATIONARY,
        BUS_MOVING
    }

    public enum HitSound
    {
        DEFAULT,
        HIT_BUS,
        HIT_WOOD,
        HIT_SIGN
    }


    public AGObstacleType Type;
    public Vector3[] PositionNodes;
    public Vector3[] RotationNodes;
    public WrapMode NodeWrapMode;
    public float MovementSpeed;
    public float RotationSpeed;
    public float MovementActivationDistance;
    public float RotationActivationDistance;
    public Vector3[] CoinLocations;

    public AnimationType animationToPlay = AnimationType.DEFAULT;

    public HitSound hitSoundToPlay;

    public IdleSound idleSoundToPlay;


}
