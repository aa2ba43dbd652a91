/*
 * Places a camera look-at target each frame from the player's position. CreateNewCameraTarget must
 * run before UpdatePosition. UpdatePosition sets the target's rotation and a height that lags the
 * player. It then stacks local-space offsets and rotations for sliding or pipes, bridges,
 * downhill, mega ramp starts and grinding. Each effect eases toward its goal with a damped Lerp
 * and back to zero when its condition ends. It also sets the main camera's field of view and the
 * follow height, and Cleanup returns the target to the pool.
 */
using UnityEngine;

public class GameCamera {

	private const float runningFOV = 45;
	private const float flyingFOV = 65;
	private float currentFOV = runningFOV;

	public AVManagedGameObject cameraTarget;
	public Transform cameraTran;
	private float playerHeight = 0.0f;
	private float m_CurrentCameraHeight = 0.0f;

	private bool m_UsingCameraLevels = true;
	/// <summary>
	/// When set, the next UpdatePosition skips height tracking once and clears the flag, so the
	/// camera level stays unchanged that frame.
	/// </summary>
	private bool jumpUp;

    private float slideMod = 0;
    private float bridgeMod = 0;
    /// <summary>
    /// Extra follow height for one frame: reset at the start of each UpdatePosition, then added to
    /// by the grind effect.
    /// </summary>
    private float camHeight = 0;

    private const float HILL_CAM_SPEED = 3;
    private Vector3 HILL_TARGET = new Vector3(-0.34f, -0.06f, 1.58f);
    private Vector3 currentHill = new Vector3(0, 0, 0);
    private Vector3 HILL_CAMERA_ROTATION = new Vector3(0, -13, 0);
    private Vector3 currentHillCameraRotation = new Vector3(0, 0, 0);

    private const float RAMP_START_CAM_SPEED = 1;
    private Vector3 RAMP_START_TARGET = new Vector3(0, -1.3f, 0);
    private Vector3 currentRampStartCamera = new Vector3(0, 0, 0);

    private const float GRIND_CAM_ROTATION_SPEED = 3;
    private const float GRIND_CAM_POS_SPEED = 1;
    private Vector3 GRIND_TARGET = new Vector3(0, 0, 0);
    private Vector3 currentGrind = new Vector3(0, 0, 0);
    private Vector3 GRIND_CAMERA_ROTATION = new Vector3(0, 5, 0);
    private Vector3 currentGrindCameraRotation = new Vector3(0, 0, 0);
    private float GRIND_CAM_HEIGHT = 0.5f;
    private const float GRIND_CAM_HEIGHT_SPEED = 1;
    private float currentGrindCamHeight = 0;

    public void SetJumpUp(bool jumpUp)
	{
		this.jumpUp = jumpUp;
	}

	public void CreateNewCameraTarget(Transform PlayerTransform)
	{
		cameraTarget = new AVManagedGameObject( new GameObject());
		cameraTarget.name = "Camera Lookat";
		cameraTran = cameraTarget.transform;
		cameraTran.position = PlayerTransform.position;
		// Offset in world space: 0.25 up and 0.1 along world z from the player.
		cameraTran.position += new Vector3(0,0.25f,0.1f);
	}

	public void Cleanup() 
	{
		if (cameraTarget != null) 
		{
			PoolingManager.Recycle(cameraTarget.gameObject);
			cameraTarget = null;
		}
	}
	
	public void Translate(Vector3 translateBy) 
	{
		cameraTran.Translate(translateBy);
	}
	
	/// <summary>
	/// Sets the eased height directly; the next UpdatePosition eases on from this value.
	/// </summary>
	public void SetToHeight( float y ) 
	{
		m_CurrentCameraHeight = y;
	}
	
	
	public void UpdatePosition(Vector3 Position, Quaternion newRotation, 
        bool IsOnGround, float m_PlayerSlide, float dTime, PlayerState currentState,
        csSmoothFollow smoothFollow, bool inPipe) 
	{
		// Rotation is set first because every later Translate and Rotate works in local space, and
		// resetting it each frame keeps hill and grind rotations from piling up.
		cameraTran.rotation = newRotation;

        camHeight = 0;

		if( m_UsingCameraLevels ) 
		{
			bool instaUp = false;
            if( !jumpUp ) 
			{
				// The level follows the player on the ground, when falling below it, or in flying,
				// rocket or helicopter states; otherwise a rise pulls it along only beyond 0.7.
				// Example: level 2, player at 2.5 keeps 2; at 3.0 it becomes 2.3.
				if( IsOnGround == true ) 
				{					
					playerHeight = Position.y;
				}
				else if( Position.y < playerHeight || currentState == PlayerState.Flying || currentState == PlayerState.DeathRocket || currentState == PlayerState.BoostHelicopter ) 
				{
					playerHeight = Position.y;
				} 
                else if (Position.y > playerHeight + 0.7f)
                {
                    playerHeight = Position.y - 0.7f;
                }
			}
			else 
			{
				jumpUp = false; 
			}

            if (instaUp == true)
            {
                Debug.Log("INSTA " + playerHeight + " " + GameData.tileOffsetY);
                m_CurrentCameraHeight = playerHeight;
            }
            else
            {
                // Clamping after the Lerp makes drops snap to the new level at once, while rises
                // ease upward.
                m_CurrentCameraHeight = Mathf.Lerp(m_CurrentCameraHeight, playerHeight, GameConstants.CameraHeightLevelUpDamping * dTime);
                if (m_CurrentCameraHeight > playerHeight)
                    m_CurrentCameraHeight = playerHeight;
            }

            cameraTarget.transform.position = new Vector3(Position.x, m_CurrentCameraHeight, Position.z);
		}
		else
		{
			cameraTarget.transform.position = Position;
		}

		// Pipe ducking takes priority over slide ducking; with neither, the value eases back to
		// zero.
		if (inPipe) {
            slideMod = Mathf.Lerp(slideMod, GameConstants.CameraPipeDuck, GameConstants.CameraPipeDamping * dTime);
		}
		else if (m_PlayerSlide > 0.2f) 
		{
            slideMod = Mathf.Lerp(slideMod, GameConstants.CameraSlideDuck, GameConstants.CameraSlideDamping * dTime);
		} 
		else 
		{
            slideMod = Mathf.Lerp(slideMod, 0, GameConstants.CameraSlideDamping * dTime);
		}

        if (GameData.PlayerCurrentCell.CellType == enCellType.Bridge ||
            GameData.PlayerCurrentCell.CellType == enCellType.Bridge_Left_Lane ||
            GameData.PlayerCurrentCell.CellType == enCellType.Bridge_Middle_Lane ||
            GameData.PlayerCurrentCell.CellType == enCellType.Bridge_Right_Lane ||
            GameData.PlayerCurrentCell.CellType == enCellType.Bridge_Two_Lane ||
            GameData.PlayerCurrentCell.CellType == enCellType.Bridge_Left_Lane)
        {
            // On a bridge the duck applies only once PlayerTimer passes 0.7 and not in helicopter
            // or rocket states.
            if (GameData.PlayerTimer > 0.7f && currentState != PlayerState.BoostHelicopter && currentState != PlayerState.DeathRocket)
            {
                bridgeMod = Mathf.Lerp(bridgeMod, GameConstants.CameraBridgeDuck, GameConstants.CameraBridgeDamping * dTime);
            }
            else
            {
                bridgeMod = Mathf.Lerp(bridgeMod, 0, GameConstants.CameraBridgeDamping * dTime);
            }
        }
        else
        {
            bridgeMod = Mathf.Lerp(bridgeMod, 0, GameConstants.CameraBridgeDamping * dTime);
        }

        UpdateCameraForHill(dTime, GameData.PlayerCurrentCell.CellType == enCellType.Hill_Down);
        UpdateCameraForRampStart(dTime, GameData.PlayerCurrentCell.CellType == enCellType.Mega_Ramp_Start);
        UpdateCameraForGrind(dTime, currentState == PlayerState.Grinding);

        // The combined slide and bridge offset is floored at -1.7, so both ducks together cannot
        // lower the target further.
        cameraTran.Translate(Vector3.forward * GameConstants.CameraTargetOffsetForward + Vector3.up * GameConstants.CameraTargetOffsetUp + Vector3.up * Mathf.Max(slideMod + bridgeMod, -1.7f));

        // With a Lerp factor of dTime, about 1/60 of the gap between 45 and 65 closes per frame at
        // 60 fps.
        if (currentState == PlayerState.Flying)
            currentFOV = Mathf.Lerp(currentFOV, flyingFOV, dTime);
        else
            currentFOV = Mathf.Lerp(currentFOV, runningFOV, dTime);

        Camera.main.fieldOfView = currentFOV;
        smoothFollow.height = GameConstants.SMOOTH_START_HEIGHT + camHeight;
	}

    /// <summary>
    /// Applied even off a hill so offset and yaw decay to zero; the rotation eases three times
    /// faster than the position.
    /// </summary>
    private void UpdateCameraForHill(float dTime, bool onHill)
    {
        if (onHill)
        {
            currentHill = Vector3.Lerp(currentHill, HILL_TARGET, dTime);
            currentHillCameraRotation = Vector3.Lerp(currentHillCameraRotation, HILL_CAMERA_ROTATION, dTime * HILL_CAM_SPEED);
        }
        else
        {
            currentHill = Vector3.Lerp(currentHill, Vector3.zero, dTime);
            currentHillCameraRotation = Vector3.Lerp(currentHillCameraRotation, Vector3.zero, dTime * HILL_CAM_SPEED);
        }

        cameraTran.Translate(currentHill);
        cameraTran.Rotate(currentHillCameraRotation);
    }

    /// <summary>
    /// Lowers the target by up to 1.3 on a mega ramp start, easing in and out at rate dTime.
    /// </summary>
    private void UpdateCameraForRampStart(float dTime, bool onRampStart)
    {
        if (onRampStart)
        {
            currentRampStartCamera = Vector3.Lerp(currentRampStartCamera, RAMP_START_TARGET, dTime * RAMP_START_CAM_SPEED);
        }
        else
        {
            currentRampStartCamera = Vector3.Lerp(currentRampStartCamera, Vector3.zero, dTime * RAMP_START_CAM_SPEED);
        }

        cameraTran.Translate(currentRampStartCamera);
    }

    /// <summary>
    /// The height part feeds camHeight, which UpdatePosition adds to the follow height, easing
    /// toward 0.5 while grinding.
    /// </summary>
    private void UpdateCameraForGrind(float dTime, bool isGrinding)
    {
        if (isGrinding)
        {
            currentGrind = Vector3.Lerp(currentGrind, GRIND_TARGET, dTime * GRIND_CAM_POS_SPEED);
            currentGrindCameraRotation = Vector3.Lerp(currentGrindCameraRotation, GRIND_CAMERA_ROTATION, dTime * GRIND_CAM_ROTATION_SPEED);
            currentGrindCamHeight = Mathf.Lerp(currentGrindCamHeight, GRIND_CAM_HEIGHT, dTime * GRIND_CAM_HEIGHT_SPEED);
        }
        else
        {
            currentGrind = Vector3.Lerp(currentGrind, Vector3.zero, dTime * GRIND_CAM_POS_SPEED);
            currentGrindCameraRotation = Vector3.Lerp(currentGrindCameraRotation, Vector3.zero, dTime * GRIND_CAM_ROTATION_SPEED);
            currentGrindCamHeight = Mathf.Lerp(currentGrindCamHeight, 0, dTime * GRIND_CAM_HEIGHT_SPEED);
        }

        camHeight += currentGrindCamHeight;
        cameraTran.Translate(currentGrind);
        cameraTran.Rotate(currentGrindCameraRotation);
    }
}
