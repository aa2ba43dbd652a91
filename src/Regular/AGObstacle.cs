/*
 * Places a pooled obstacle mesh in a level cell and moves it along position and rotation nodes as
 * the player comes near. The constructor puts the mesh on node 0, turned to face the cell's
 * direction. It copies the definition's animation and sound choices onto an ObstacleOverride and
 * AudioSource when these exist, then hides the object. OnUpdate scales its steps by
 * Time.deltaTime, so it expects one call per frame. It shows the mesh once the player is close on
 * z, advances the offsets with the update for the wrap mode, and sets the transform to cell
 * position plus offset. Release returns the mesh to the pool; OnUpdate throws after that because
 * ObjectMesh is null.
 */
using UnityEngine;

public class AGObstacle
{
    public AGObstacleDefinition ObstacleDefinition;
    public AudioSource m_AudioSource;

    public AVManagedGameObject ObjectMesh;
    /// <summary>
    /// True while PingPong mode walks the node indices downward; it flips when the index runs off
    /// either end of PositionNodes.
    /// </summary>
    private bool m_PingPong = false;

	/// <summary>
	/// Index of the node the obstacle is heading toward. It starts at 1 because the constructor
	/// already places the obstacle on node 0.
	/// </summary>
	private int m_CurrentMovementNode = 1;
	/// <summary>
	/// Target rotation node, used only by UpdateRotationOnce; it starts at 1 for the same reason as
	/// the movement index.
	/// </summary>
	private int m_CurrentRotationNode = 1;

    public Transform m_CachedTransform;
    private stCell m_ParentCell;

    /// <summary>
    /// Offset from the cell, already re-oriented to the cell's direction. The transform position is
    /// rebuilt as CellPosition plus this value, so it follows the cell's current position.
    /// </summary>
    private Vector3 m_AnimationPosition;
    /// <summary>
    /// Euler angles in degrees, stored as a plain vector and turned into a rotation with
    /// Quaternion.Euler.
    /// </summary>
    private Vector3 m_AnimationRotation;

    /// <summary>
    /// Cleared by StopMovement. While it is false, OnUpdate still shows the mesh but skips movement
    /// and rotation.
    /// </summary>
    private bool canMove = false;

    private BoxCollider m_ObjectCollider;

	public AGObstacle(AVManagedGameObject mesh, AGObstacleDefinition objDef, stCell cell)
    {
        ObjectMesh = mesh;
        ObstacleDefinition = objDef;
        m_ParentCell = cell;
        m_CachedTransform = mesh.transform;

        // A TweenPosition on the reused mesh is removed so that only the node animation drives the
        // transform.
        if (this.m_CachedTransform.GetComponent<TweenPosition>() != null)
        {
            GameObject.Destroy(this.m_CachedTransform.GetComponent<TweenPosition>());
        }
        this.m_AnimationPosition = this.PositionForNode(0);
        this.m_CachedTransform.position = this.m_ParentCell.CellPosition + this.m_AnimationPosition;

        // Without rotation nodes the obstacle still turns to face the cell. RotReOrient of zero
        // gives a yaw of 0, 90, 180 or 270.
        if (ObstacleDefinition.RotationNodes != null && ObstacleDefinition.RotationNodes.Length > 0)
        {
            this.m_AnimationRotation = this.RotationForNode(0);
        }
        else
        {
            this.m_AnimationRotation = this.RotReOrient(Vector3.zero);
        }
        this.m_CachedTransform.rotation = Quaternion.Euler(this.m_AnimationRotation);

        // A DEFAULT choice in the definition resets each override setting to its own default
        // instead of copying DEFAULT over it.
        ObstacleOverride obstacleOverride = this.m_CachedTransform.GetComponent<ObstacleOverride>();
        if (obstacleOverride != null)
        {
            if (this.ObstacleDefinition.animationToPlay != AGObstacleDefinition.AnimationType.DEFAULT)
            {
                obstacleOverride.animationToPlay = this.ObstacleDefinition.animationToPlay;
            }
            else
            {
                obstacleOverride.ResetAnimationToDefault();
            }

            if (this.ObstacleDefinition.idleSoundToPlay != AGObstacleDefinition.IdleSound.DEFAULT)
            {
                obstacleOverride.idleSoundToPlay = this.ObstacleDefinition.idleSoundToPlay;
            }
            else
            {
                obstacleOverride.ResetIdleSoundToDefault();
            }

            if (this.ObstacleDefinition.hitSoundToPlay != AGObstacleDefinition.HitSound.DEFAULT)
            {
                obstacleOverride.hitSoundToPlay = this.ObstacleDefinition.hitSoundToPlay;
            }
            else
            {
                obstacleOverride.ResetHitSoundToDefault();
            }
        }

        this.m_AudioSource = this.m_CachedTransform.GetComponent<AudioSource>();
        if (this.m_AudioSource != null)
        {
            // Only a non-DEFAULT idle sound enables the source and loops the clip from
            // GameAudioController. DEFAULT disables the source.
            if (this.ObstacleDefinition.idleSoundToPlay != AGObstacleDefinition.IdleSound.DEFAULT)
            {
                this.m_AudioSource.enabled = true;
                this.m_AudioSource.clip = GameAudioController.GetIdleSound(this.ObstacleDefinition.idleSoundToPlay);
                this.m_AudioSource.loop = true;
                this.m_AudioSource.Play();
            }
            else
            {
                this.m_AudioSource.enabled = false;
            }
        }

        // Searched on the object and its children; CheckIfCollides uses it.
        this.m_ObjectCollider = this.m_CachedTransform.GetComponentInChildren<BoxCollider>();

        // Starts hidden; OnUpdate activates it once the player is within ObstacleSpawnDistance
        // along z.
        this.m_CachedTransform.gameObject.SetActive(false);

        this.canMove = true;

        // Applies the current SFX mute state, after the source has been configured.
        if (AudioManager.SFXMuted)
        {
            this.Mute();
        }
        else
        {
            this.UnMute();
        }
    }

    /// <summary>
    /// Returns the collider's transform when pos is inside its world-space bounds and the
    /// collider's object is on layer 0. Otherwise, including when no BoxCollider was found, it
    /// returns null.
    /// </summary>
    public Transform CheckIfCollides(Vector3 pos)
    {
        if (this.m_ObjectCollider != null)
        {
            if (this.m_ObjectCollider.bounds.Contains(pos) && this.m_ObjectCollider.gameObject.layer == 0)
            {
                return this.m_ObjectCollider.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Disabling the component stops playback. UnPause only calls Play and does not enable it
    /// again.
    /// </summary>
    public void StopIdleSounds()
    {
        if (this.m_AudioSource != null)
        {
            this.m_AudioSource.enabled = false;
        }
    }

    /// <summary>
    /// Mute changes only the volume, so the clip keeps playing silently and UnMute brings it back
    /// at volume 1.
    /// </summary>
    public void Mute()
    {
        if (this.m_AudioSource != null)
        {
            this.m_AudioSource.volume = 0f;
        }
    }

    public void UnMute()
    {
        if (this.m_AudioSource != null)
        {
            this.m_AudioSource.volume = 1f;
        }
    }

    public void Pause()
    {
        if (this.m_AudioSource != null)
        {
            this.m_AudioSource.Pause();
        }
    }

    public void UnPause()
    {
        if (this.m_AudioSource != null)
        {
            this.m_AudioSource.Play();
        }
    }

    public void StopMovement()
    {
        this.canMove = false;
    }

    /// <summary>
    /// Every distance check here compares only z, between GameData.PlayerPosition and the
    /// obstacle's current position.
    /// </summary>
    public void OnUpdate()
    {
        if (ObjectMesh == null)
            throw new System.Exception("Obstacle was created without any mesh data!");

        if (this.m_CachedTransform != null)
        {
            // This only turns the object on; OnUpdate never turns it off again.
            if (Mathf.Abs(GameData.PlayerPosition.z - this.m_CachedTransform.position.z) < GameConstants.ObstacleSpawnDistance)
            {
                this.m_CachedTransform.gameObject.SetActive(true);
            }

            // Movement needs at least two position nodes. Each wrap mode advances
            // m_AnimationPosition, and the transform is then rebuilt from the cell position.
            if (Mathf.Abs(GameData.PlayerPosition.z - this.m_CachedTransform.position.z) < this.ObstacleDefinition.MovementActivationDistance && this.canMove && this.ObstacleDefinition.PositionNodes.Length > 1)
            {
                switch (this.ObstacleDefinition.NodeWrapMode)
                {
                    case WrapMode.Once:
                        this.UpdateOnce();
                        this.m_CachedTransform.position = this.m_ParentCell.CellPosition + this.m_AnimationPosition;
                        break;
                    case WrapMode.Loop:
                        this.UpdateLoop();
                        this.m_CachedTransform.position = this.m_ParentCell.CellPosition + this.m_AnimationPosition;
                        break;
                    case WrapMode.PingPong:
                        this.UpdatePingPong();
                        this.m_CachedTransform.position = this.m_ParentCell.CellPosition + this.m_AnimationPosition;
                        break;
                    default:
                        throw new System.Exception("Wrap mode not set correctly for obstacle (" + ObjectMesh.name + ")");
                }
            }

            if (Mathf.Abs(GameData.PlayerPosition.z - this.m_CachedTransform.position.z) < this.ObstacleDefinition.RotationActivationDistance && this.canMove)
            {
                if (this.ObstacleDefinition.RotationNodes.Length > 1)
                {
                    switch (this.ObstacleDefinition.NodeWrapMode)
                    {
                        case WrapMode.Once:
                            UpdateRotationOnce();
                            break;
                        case WrapMode.Loop:
                        case WrapMode.PingPong:
                            // UpdateLoop and UpdatePingPong turn the obstacle with its movement nodes
                            break;
                        default:
                            throw new System.Exception("Wrap mode not set correctly for obstacle (" + ObjectMesh.name + ")");
                    }
                }
                // Written even when there is only one rotation node, so the transform keeps the
                // constructor's or the movement code's rotation.
                this.m_CachedTransform.rotation = Quaternion.Euler(this.m_AnimationRotation);
            }
        }
    }

    /// <summary>
    /// Pooled mesh and references are dropped, but m_AudioSource and m_ObjectCollider still point
    /// at components of the recycled mesh.
    /// </summary>
    public void Release()
    {
        PoolingManager.Recycle(ObjectMesh);
        ObjectMesh = null;
        ObstacleDefinition = null;
        m_CachedTransform = null;
        m_ParentCell = null;
    }

    /// <summary>
    /// Steps toward the target node by MovementSpeed * deltaTime * PlayerRunSpeed. If that step is
    /// at least as long as the remaining distance, it snaps onto the node and targets the next one.
    /// Comparing squared lengths avoids a square root. Example: 0.5 units left and a 0.8 step snaps
    /// to the node.
    /// </summary>
    private void UpdateOnce()
    {
        // When the index reaches PositionNodes.Length the obstacle stays on the last node.
        if (m_CurrentMovementNode < ObstacleDefinition.PositionNodes.Length)
            if ((Vector3.Normalize(this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition) * ObstacleDefinition.MovementSpeed * Time.deltaTime * GameData.PlayerRunSpeed).sqrMagnitude
                >= (this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition).sqrMagnitude)
            {
                this.m_AnimationPosition = this.PositionForNode(this.m_CurrentMovementNode);
                this.m_CurrentMovementNode++;
            }
            else
            {
                this.m_AnimationPosition += Vector3.Normalize(this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition) * ObstacleDefinition.MovementSpeed * Time.deltaTime * GameData.PlayerRunSpeed;
            }
    }

    /// <summary>
    /// Treats the Euler angles as a vector and moves in a straight line through angle space at
    /// RotationSpeed * deltaTime * PlayerRunSpeed, snapping in the same way as UpdateOnce. Example:
    /// from (0,0,0) toward (0,90,0) with a step of 30, it passes 30 and 60, then snaps to 90 and
    /// targets the next node.
    /// </summary>
    private void UpdateRotationOnce()
    {
        if (this.m_CurrentRotationNode < ObstacleDefinition.RotationNodes.Length)
        {
            Vector3 direction = Vector3.Normalize(this.RotationForNode(this.m_CurrentRotationNode) - this.m_AnimationRotation);
            float rotSpeed = ObstacleDefinition.RotationSpeed * Time.deltaTime * GameData.PlayerRunSpeed;
            Vector3 rotationStep = direction * rotSpeed;

            if (rotationStep.sqrMagnitude >= (this.RotationForNode(this.m_CurrentRotationNode) - this.m_AnimationRotation).sqrMagnitude)
            {
                this.m_AnimationRotation = this.RotationForNode(this.m_CurrentRotationNode);
                this.m_CurrentRotationNode++;
            }
            else
            {
                this.m_AnimationRotation += rotationStep;
            }
        }
    }

    /// <summary>
    /// Uses the same arrive-or-step test as UpdateOnce, but the step leaves out PlayerRunSpeed. The
    /// index wraps to 0 after the last node, so three nodes are visited in the order 1, 2, 0, 1 and
    /// so on.
    /// </summary>
    private void UpdateLoop()
    {
        if ((Vector3.Normalize(this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition) * ObstacleDefinition.MovementSpeed * Time.deltaTime).sqrMagnitude
                        >= (this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition).sqrMagnitude)
        {
            this.m_AnimationPosition = this.PositionForNode(this.m_CurrentMovementNode);

            // Rotation nodes share the movement index. Indices with no rotation node leave the
            // rotation as it was.
            if (ObstacleDefinition.RotationNodes != null && this.m_CurrentMovementNode < ObstacleDefinition.RotationNodes.Length)
            {
                this.m_AnimationRotation = this.RotationForNode(this.m_CurrentMovementNode);
            }

            this.m_CurrentMovementNode++;
            if (this.m_CurrentMovementNode >= ObstacleDefinition.PositionNodes.Length)
            {
                this.m_CurrentMovementNode = 0;
            }

        }
        else
        {
            this.m_AnimationPosition += Vector3.Normalize(this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition) * ObstacleDefinition.MovementSpeed * Time.deltaTime;

            if (ObstacleDefinition.RotationNodes != null && this.m_CurrentMovementNode < ObstacleDefinition.RotationNodes.Length)
            {
                // Lerp with t = deltaTime * RotationSpeed moves a fixed fraction of the remaining
                // angle each frame. The rotation eases toward the node, and snaps onto it when the
                // position arrives.
                this.m_AnimationRotation = Vector3.Lerp(this.m_AnimationRotation, this.RotationForNode(this.m_CurrentMovementNode), Time.deltaTime * ObstacleDefinition.RotationSpeed);
            }
        }
    }

    /// <summary>
    /// Same stepping as UpdateLoop, but the index bounces between the ends. With three nodes,
    /// starting at 1 going forward: 1, 2, then 3 is out of range, so it becomes 1 and reverses;
    /// then 0, then -1 becomes 1 and reverses; then 2 again.
    /// </summary>
    private void UpdatePingPong()
    {
        if ((Vector3.Normalize(this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition) * ObstacleDefinition.MovementSpeed * Time.deltaTime).sqrMagnitude
                        >= (this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition).sqrMagnitude)
        {
            this.m_AnimationPosition = this.PositionForNode(this.m_CurrentMovementNode);

            if (ObstacleDefinition.RotationNodes != null && this.m_CurrentMovementNode < ObstacleDefinition.RotationNodes.Length)
            {
                this.m_AnimationRotation = this.RotationForNode(this.m_CurrentMovementNode);
            }

            // Moves the target index one node backward while m_PingPong is true and one node
            // forward otherwise.
            this.m_CurrentMovementNode += m_PingPong ? -1 : 1;

            if (this.m_CurrentMovementNode >= ObstacleDefinition.PositionNodes.Length)
            {
                this.m_CurrentMovementNode -= 2;
                this.m_PingPong = !this.m_PingPong;
            }
            if (this.m_CurrentMovementNode < 0)
            {
                this.m_CurrentMovementNode += 2;
                this.m_PingPong = !this.m_PingPong;
            }
        }
        else
        {
            this.m_AnimationPosition += Vector3.Normalize(this.PositionForNode(this.m_CurrentMovementNode) - this.m_AnimationPosition) * ObstacleDefinition.MovementSpeed * Time.deltaTime;

            if (ObstacleDefinition.RotationNodes != null && this.m_CurrentMovementNode < ObstacleDefinition.RotationNodes.Length)
            {
                this.m_AnimationRotation = Vector3.Lerp(this.m_AnimationRotation, this.RotationForNode(this.m_CurrentMovementNode), Time.deltaTime * ObstacleDefinition.RotationSpeed);
            }
        }
    }

    /// <summary>
    /// Rotates a local offset about y to match the cell's direction. Forward (0,0,1) becomes
    /// (1,0,0) for East, (0,0,-1) for South and (-1,0,0) for West. Any other direction leaves it
    /// unchanged.
    /// </summary>
    private Vector3 ReOrient(Vector3 vec)
    {
        switch (this.m_ParentCell.CellDirection)
        {
            case enCellDir.East:
                return new Vector3(vec.z, vec.y, -vec.x);
            case enCellDir.South:
                return new Vector3(-vec.x, vec.y, -vec.z);
            case enCellDir.West:
                return new Vector3(-vec.z, vec.y, vec.x);
            default:
                return vec;
        }
    }

    /// <summary>
    /// Adds the yaw that matches ReOrient; Quaternion.Euler accepts angles above 360.
    /// </summary>
    private Vector3 RotReOrient(Vector3 vec)
    {
        switch (this.m_ParentCell.CellDirection)
        {
            case enCellDir.East:
                return new Vector3(vec.x, vec.y + 90, vec.z);
            case enCellDir.South:
                return new Vector3(vec.x, vec.y + 180, vec.z);
            case enCellDir.West:
                return new Vector3(vec.x, vec.y + 270, vec.z);
            default:
                return vec;
        }
    }

    /// <summary>
    /// The constructor reads node 0 unconditionally, so PositionNodes needs at least one entry.
    /// </summary>
    private Vector3 PositionForNode(int index)
    {
        return ReOrient(ObstacleDefinition.PositionNodes[index]);
    }

    private Vector3 RotationForNode(int index)
    {
        return this.RotReOrient(this.ObstacleDefinition.RotationNodes[index]);
    }
}
