/*
 * Moves a camera to follow a target from behind and above, or plays a one-second scripted move
 * between two poses. While a move started by SetLerp runs, LateUpdate blends position and
 * rotation, skips following, and keeps GameData.InCutscene true until the move ends. Otherwise the
 * camera's yaw eases toward the target's yaw and the distance eases toward TargetDistance, capped
 * at MaxDistance. The camera then sits that far behind along the eased yaw, raised by height, and
 * looks at the target. Start caches the transform, so SetLerp and ForceToPosition need Start to
 * have run first.
 */
using UnityEngine;

public class csSmoothFollow : MonoBehaviour
{
    public Transform target;
    private Transform m_Transform;
    private Vector3 m_WantedPosition;
    public float TargetDistance = 0.6f;
    private float m_Distance = 0.6f;
    public float height = 5f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public float distanceDamping = 5f;
    public float MaxDistance = 4f;
    private bool lerping;
    private Vector3 lerpPos;
    private Quaternion lerpRot;
    private Vector3 startLerpPos;
    private Quaternion startLerpRot;
    private float lerpTime;
    private Vector3 targetOffset;
    private Vector3 startTargetPos;
    private Vector3 cameraStartOffset;
    private float offCount;

		public csSmoothFollow()
		{
			
		}

    private void Start()
    {
        this.m_Distance = this.TargetDistance;
        this.m_Transform = base.transform;
    }

		public void SetNewTarget (Transform camTarget)
		{
			target = camTarget;
			// Saves the camera position at the moment of the switch in targetOffset, which
			// LateUpdate later blends from.
			targetOffset = transform.position;
			startTargetPos = target.position;
		}

    public void SetLerp(Vector3 LerpPos, Vector3 Rotation)
    {
        this.lerpPos = LerpPos;
        this.lerpRot = Quaternion.Euler(Rotation);
        this.startLerpPos = this.m_Transform.position;
        this.startLerpRot = this.m_Transform.rotation;
        this.lerping = true;
        // lerpTime is used directly as the blend factor, so the move lasts one second of game
        // time.
        this.lerpTime = 0f;
        GameData.InCutscene = true;
    }

    /// <summary>
    /// Does not start a move itself: it only sets the move end points and snaps m_Distance back to
    /// TargetDistance.
    /// </summary>
    public void ForceToPosition(Vector3 pos)
    {
        this.lerpPos = pos;
        this.startLerpPos = this.m_Transform.position;
        this.m_Distance = this.TargetDistance;
    }

    private void LateUpdate()
    {
        if (this.lerping)
        {
            this.lerpTime += Time.deltaTime;
            this.m_Transform.position = Vector3.Lerp(this.startLerpPos, this.lerpPos, this.lerpTime);
            this.m_Transform.rotation = Quaternion.Lerp(this.startLerpRot, this.lerpRot, this.lerpTime);

            if (this.lerpTime >= 1f)
            {
                this.lerping = false;
                GameData.InCutscene = false;
            }
            else
            {
                return;
            }
        }
        if (!this.target)
        {
            return;
        }
        this.m_WantedPosition =target.position;

        float wantedRotationAngle = target.eulerAngles.y;
        float currentRotationAngle = this.m_Transform.eulerAngles.y;
        // rotationDamping * deltaTime is the share of the gap closed each frame: with the default
        // 3 at 60 fps, about 5% of the remaining yaw gap closes per frame.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);

        // Mathf.Lerp never overshoots, so the cap only applies when TargetDistance is above
        // MaxDistance; with the defaults of 0.6 and 4 it never triggers.
        this.m_Distance = Mathf.Lerp(this.m_Distance, this.TargetDistance, this.distanceDamping * Time.deltaTime);
        if (this.m_Distance > this.MaxDistance)
        {
            this.m_Distance = this.MaxDistance;
        }
        // Steps back from the target along the eased yaw only, ignoring the target's pitch and
        // roll; at yaw 0 and distance 0.6 the camera sits 0.6 units toward -z.
        this.m_WantedPosition -= Quaternion.Euler(0f, currentRotationAngle, 0f) * Vector3.forward * this.m_Distance;
        this.m_WantedPosition = new Vector3(this.m_WantedPosition.x, this.m_WantedPosition.y + this.height, this.m_WantedPosition.z);
        cameraStartOffset =  Vector3.Lerp(targetOffset, m_WantedPosition, offCount);
        offCount += Time.deltaTime;
        if(offCount != 1)
        {
            offCount = 1;
        }
        this.m_Transform.position = m_WantedPosition;

        // LookAt runs after placement and sets the final rotation, so the eased yaw only decides
        // where the camera stands.
        this.m_Transform.LookAt(target);
    }
}
