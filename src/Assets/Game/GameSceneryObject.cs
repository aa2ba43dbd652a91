/*
 * Moves a scenery object along the player's current cell in step with the player's progress timer,
 * and can also play animations and spin it. Start caches the transform, plays the start animation
 * and, for moving objects, places the object at its time-zero position. Each frame, while the
 * player is in this object's cell, Update replays the activation animation and repositions the
 * object using GameData.PlayerTimer. UpdatePositionForTime builds the position from the cell's
 * centre plus a signed distance along an axis chosen by the cell direction and the crossroad flag.
 */
using UnityEngine;

public class GameSceneryObject : MonoBehaviour
{
    /// <summary>
    /// Cell whose position and direction anchor this object; Update only repositions it while this
    /// equals GameData.PlayerCurrentCell.
    /// </summary>
    public stCell CurrentCell;
    public bool IsMoving;

    /// <summary>
    /// Swaps the movement axis: off a crossroad North/South move along z and East/West along x; on
    /// a crossroad they move along x and z respectively.
    /// </summary>
    public bool IsOnCrossroad;

    private Vector3 m_Position;

    private Transform m_Transform;
    /// <summary>
    /// Scales the computed distance along the axis, so a negative value runs the object the
    /// opposite way and 0 pins it to the cell position.
    /// </summary>
    public float OffsetMultiplier = 1.0f;
    /// <summary>
    /// Spin speed in degrees per second about the local x axis; 0 disables the per-frame rotation.
    /// </summary>
    public float Rotation = 0.0f;
    public Vector3 PositionOffset = Vector3.zero;
    public string AnimationToPlayOnActivate = string.Empty;
    public string AnimationToPlayOnStart = string.Empty;

	// Use this for initialization
	void Start ()
    {
        if (AnimationToPlayOnStart != string.Empty)
        {
            animation.Play(AnimationToPlayOnStart);
        }
        // Must be cached before UpdatePositionForTime, which writes m_Transform.position and would
        // fail if this were still unset.
        m_Transform = transform;
        if (IsMoving)
        {
            UpdatePositionForTime(0.0f);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Runs every frame while the player stays in this cell, so the activation animation's Play
        // call is repeated each frame rather than once.
        if (IsMoving && CurrentCell == GameData.PlayerCurrentCell)
        {
            if (AnimationToPlayOnActivate != string.Empty)
            {
                animation.Play(AnimationToPlayOnActivate);
            }
            UpdatePositionForTime(GameData.PlayerTimer);
        }
        if (Rotation != 0)
        {
            m_Transform.Rotate(Rotation * Time.deltaTime, 0, 0);
        }
	}

    void UpdatePositionForTime(float time)
    {
        // Starts from a copy of the cell centre each call, so offsets never accumulate between
        // frames.
        m_Position = CurrentCell.CellPosition;
        // Distance shrinks linearly as time rises; for example with a spacing of 40, time 0.5
        // gives 20 - 19.995 = 0.005, and time 1 gives -19.995, before the multiplier.
        float proportionPosition = (1.0f - time) * GameConstants.CellSpacing - 19.995f;
        proportionPosition *= OffsetMultiplier;
        if (!IsOnCrossroad)
        {
            switch (CurrentCell.CellDirection)
            {
                case (enCellDir.North):
                    {
                        m_Position.z += proportionPosition;
                    } break;
                case (enCellDir.South):
                    {
                        m_Position.z -= proportionPosition;
                    } break;
                case (enCellDir.East):
                    {
                        m_Position.x += proportionPosition;
                    } break;
                case (enCellDir.West):
                    {
                        m_Position.x -= proportionPosition;
                    } break;
            }
        }
        else
            {
                switch (CurrentCell.CellDirection)
                {
                    case (enCellDir.North):
                        {
                            m_Position.x += proportionPosition;
                        } break;
                    case (enCellDir.South):
                        {
                            m_Position.x -= proportionPosition;
                        } break;
                    case (enCellDir.East):
                        {
                            m_Position.z += proportionPosition;
                        } break;
                    case (enCellDir.West):
                        {
                            m_Position.z -= proportionPosition;
                        } break;
                }
            }
        // PositionOffset is applied after the axis offset and is not scaled by OffsetMultiplier.
        m_Transform.position = m_Position + PositionOffset;
    }
}
