/*
 * Holds one pooled car mesh together with its yaw, speed and loop timer, all driven by
 * CarSceneryObjectManager.
 */
using UnityEngine;

public class CarSceneryObject
{
    public AVManagedGameObject Mesh;
    public float Rotation;
    public float Speed = 1f;
    public float Timer;

    public CarSceneryObject(AVManagedGameObject mesh)
    {
        this.Mesh = mesh;
    }
}
