/*
 * Tracks the hit state of a smashable obstacle and picks how it flies off. OnStart must supply the
 * collider array before OnHit is called. OnHit marks the obstacle hit and disables every collider
 * except the one at index Ignore. For a smash on a flippable obstacle, it also chooses a sideways
 * push and a tilt.
 */
using System;
using UnityEngine;

public class SmashObstacle : MonoBehaviour
{
    private const float hitRotLeft = 10f;
    private const float hitRotRight = -10f;
    private const float moveLeft = 0.03f;
    private const float moveRight = -0.03f;
    private const float moveUp = 0.01f;
    public bool beenHit;
    public BoxCollider[] boxColliders;
    public float hitRotationDirection;
    public bool ShouldFlip = true;
    /// <summary>
    /// -1 matches no index, so every collider gets disabled.
    /// </summary>
    public int Ignore = -1;
    public Vector3 hitDirection;
    public Vector3 hitPosition;
    public Vector3 hitRotation;

	public SmashObstacle()
	{
	}

    public void OnStart(BoxCollider[] boxArray)
    {
        this.boxColliders = boxArray;
    }

    public void OnHit(bool smash)
    {
        this.beenHit = true;
        int arrayIndex = 0;
        while (arrayIndex < this.boxColliders.Length)
        {
            if(arrayIndex != Ignore)
            {
                this.boxColliders[arrayIndex].enabled = false;
            }
            arrayIndex++;
        }

        if (smash && ShouldFlip)
        {
            // The cast gives 0, 1 or 2 (3 only when value is exactly 1). About two thirds of hits
            // therefore push left with +10 degrees of tilt, and the rest push right with -10.
            int direction = (int)(UnityEngine.Random.value * 3);
            if (direction <= 1)
            {
                this.hitDirection = Vector3.left * moveLeft + Vector3.up * moveUp;
                this.hitRotationDirection = hitRotLeft;
            }
            else
            {
                this.hitDirection = Vector3.left * moveRight + Vector3.up * moveUp;
                this.hitRotationDirection = hitRotRight;
            }

        }

    }
}
