/*
 * Per-obstacle overrides for hit sound, idle sound and animation. The three hidden fields hold the
 * values in use and are set at runtime. The visible Default fields are set in the Inspector, and
 * each Reset method copies its default back over the matching active value.
 */
using UnityEngine;

public class ObstacleOverride : MonoBehaviour
{
    [HideInInspector]
    public AGObstacleDefinition.HitSound hitSoundToPlay;
    public AGObstacleDefinition.HitSound DefaultHitSoundToPlay;
    [HideInInspector]
    public AGObstacleDefinition.IdleSound idleSoundToPlay;
    public AGObstacleDefinition.IdleSound DefaultIdleSoundToPlay;
    [HideInInspector]
    public AGObstacleDefinition.AnimationType animationToPlay = AGObstacleDefinition.AnimationType.DEFAULT;
    public AGObstacleDefinition.AnimationType DefaultAnimationToPlay = AGObstacleDefinition.AnimationType.DEFAULT;

    public void ResetAnimationToDefault()
    {
        this.animationToPlay = this.DefaultAnimationToPlay;
    }

    public void ResetHitSoundToDefault()
    {
        this.hitSoundToPlay = this.DefaultHitSoundToPlay;
    }

    public void ResetIdleSoundToDefault()
    {
        this.idleSoundToPlay = this.DefaultIdleSoundToPlay;
    }
}
