/*
 * Drives the player's vertical motion, bike pitch, sideways lean and slide timer as a plain object
 * whose state persists between frames. UpdatePlayerMovement runs lean, then jump, then the
 * helicopter check, then slide each frame. The jump step raycasts down from above the player,
 * derives the bike pitch from two wheel rays, detects ramp launches, then integrates jump velocity
 * into a height and reports landings to GamePlayer. It shares state with GamePlayer through
 * currentPlayerState and Position, and with GameData statics such as HelicopterMod,
 * PlayerCurrentCell and CameraZRotation. Coroutines are started on GamePlayer because this class
 * is not a MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using Magic;

public class PlayerMovement
{
    /// <summary>
    /// World y of the player's feet, written on landing from the ground hit point and added to
    /// GamePlayer.Position.y each frame.
    /// </summary>
    public float m_PlayerJumpHeight;
    /// <summary>
    /// Positive while rising; gravity lowers it each frame and landing resets it to 0 or to a
    /// downward drop speed.
    /// </summary>
    public float m_PlayerJumpVelocity;
    public float m_PlayerSlide;
    /// <summary>
    /// Whether last frame's ground was tagged Ramp or MegaRamp; CheckRampJump reads it before
    /// overwriting it, so a launch triggers just after leaving a ramp.
    /// </summary>
    bool wasOnRamp = false;
    public float m_tilt;
    public   float m_TargetTilt;
    public   float m_GliderTilt;
    /// <summary>
    /// Extra tilt target added in UpdateLean; it is zeroed here when the player is on non-grind
    /// ground.
    /// </summary>
    public   float grindMod;
    public   float gliderRot;
    public   float bikeRot;
    public RaycastHit m_GroundRayCast;
    public RaycastHit m_RampCheckRayCast;
    Vector3 backWheelHit, frontWheelHit;
    /// <summary>
    /// Sum over both wheel rays of hit distance minus upOffset, so on flat ground it is about 0.2;
    /// above 1 counts as airborne.
    /// </summary>
    float rampDistanceToGround = 0;
    /// <summary>
    /// Wheel rays start 0.5 ahead and 0.1 behind the player, each 1.5 * 0.4 = 0.6 above the given
    /// position.
    /// </summary>
    float backOffset = 0.1f, frontOffset = 0.5f, upOffset = 0.4f;
    float bikeRotSpeed = 15.0f;
    float xRot = 0;
    /// <summary>
    /// rotMod eases back toward 1 each frame but is forced to inAirMod (0.1) while airborne, making
    /// pitch changes ten times slower in the air.
    /// </summary>
    float inAirMod = 0.1f, rotMod = 1.0f;

    BetterList<float> playerYChange = new BetterList<float>();

	public Vector3 playerPosAtJump = Vector3.zero;
    /// <summary>
    /// Set while grinding to block a ramp launch for that frame only; it is reset at the end of
    /// CheckRampJump.
    /// </summary>
    private bool fromJump = false;
    /// <summary>
    /// Latch so a launch fires once per airborne stretch; it clears once the airborne condition
    /// fails.
    /// </summary>
    private bool jumped = false;

    /// <summary>
    /// OnSlide uses this as the remaining-slide threshold below which a new slide may start.
    /// </summary>
    public const float GRIND_MOD_VALUE = 0.2f;

    /// <summary>
    /// Order matters: CheckHelicopter changes state after the jump step, so its effects reach
    /// integration on the next frame, while UpdateSlide sees this frame's jump velocity.
    /// </summary>
    public void UpdatePlayerMovement(float dTime, GamePlayer m_GamePlayer, PlayerAnimation playerAnim, Animation anim)
    {
        UpdateLean(dTime, m_GamePlayer.currentPlayerState, m_GamePlayer);
        UpdateJump(dTime, m_GamePlayer, playerAnim);
        CheckHelicopter(m_GamePlayer, playerAnim);
        UpdateSlide(dTime, m_GamePlayer, playerAnim, anim);
    }

    /// <summary>
    /// A wheel ray that misses keeps that wheel's previous hit point and adds nothing to
    /// rampDistanceToGround.
    /// </summary>
    void AngleBike(float dTime, PlayerState currentState, int layerMask, Vector3 modPlayerPosAtJump)
    {
        rampDistanceToGround = 0;
        if (Physics.Raycast(modPlayerPosAtJump + Vector3.forward * frontOffset + Vector3.up * upOffset * 1.5f, Vector3.down, out m_RampCheckRayCast, 1000, layerMask))
        {
            frontWheelHit = m_RampCheckRayCast.point;
            rampDistanceToGround += m_RampCheckRayCast.distance - upOffset;
        }
        if (Physics.Raycast(modPlayerPosAtJump + Vector3.back * backOffset + Vector3.up * upOffset * 1.5f, Vector3.down, out m_RampCheckRayCast, 1000, layerMask))
        {
            backWheelHit = m_RampCheckRayCast.point;
            rampDistanceToGround += m_RampCheckRayCast.distance - upOffset;
        }
        // On flat ground both hits share a height, GetYRotFromVec returns 90, and subtracting 90
        // gives a target pitch of 0.
        float newXRot = Mathf.Abs(GetYRotFromVec(frontWheelHit, backWheelHit));
        rotMod = Mathf.Lerp(rotMod, 1.0f, dTime * 5);
        if (rampDistanceToGround > 1.0f)
        {
            rotMod = inAirMod;
        }
        newXRot -= 90;
        // Outside Flying the pitch eases toward the ground slope; when Flying it eases back to
        // level.
        if (currentState != PlayerState.Flying)
            xRot = Mathf.Lerp(xRot, newXRot, dTime * (bikeRotSpeed * rotMod));
        else
            xRot = Mathf.Lerp(xRot, 0, dTime * (bikeRotSpeed * rotMod));
    }

    /// <summary>
    /// The only call here passes 0.55 for distanceToRamp, so the launch condition reduces to being
    /// airborne (rampDistanceToGround &gt; 1) and not grinding.
    /// </summary>
    void CheckRampJump(bool isOnGround, PlayerAnimation playerAnim, GamePlayer m_GamePlayer, Vector3 modPlayerPosAtJump, bool onRamp, float distanceToRamp)
    {
        if (m_GamePlayer.currentPlayerState == PlayerState.Grinding)
        {
            fromJump = true;
        }
        if (rampDistanceToGround > 1.0f && distanceToRamp < 1.0f && !fromJump)
        {
            if (!jumped)
            {
                jumped = true;

                // MegaRamp launches twice as fast as a normal ramp and switches to Flying, with
                // the glider opened by a coroutine on GamePlayer.
                if (m_GamePlayer.currentPlayerState == PlayerState.MegaRamp)
                {
                    m_PlayerJumpVelocity = 10;
                    GameAudioController.PlayMegaRampStart();
                    m_GamePlayer.currentPlayerState = PlayerState.Flying;
                    GameAudioController.PlayMegaRamp();
                    m_GamePlayer.StartCoroutine(m_GamePlayer.OpenGlider());
                }
                else if (wasOnRamp)
                {
                    m_PlayerJumpVelocity = 5;
                    playerAnim.RampJump();
                    // Lets GamePlayer compute the peak height for a velocity of 5 under
                    // PlayerJumpGravity, then resets its timer.
                    m_GamePlayer.WorkOutMaxJumpHeight(m_PlayerJumpVelocity, GameConstants.PlayerJumpGravity);
                    m_GamePlayer.resetTime();
                }
            }
        }
        else
        {
            jumped = false;
        }
        fromJump = false;
        // Stored after the checks above so that the next frame's check sees this frame's ground
        // type.
        wasOnRamp = onRamp;
    }

    void CheckHelicopter(GamePlayer m_GamePlayer, PlayerAnimation playerAnim)
    {

        // One-frame transition: the Start state is replaced at once, so this block runs only once
        // per helicopter boost.
        if (m_GamePlayer.currentPlayerState == PlayerState.BoostHelicopterStart)
        {
            m_GamePlayer.currentPlayerState = PlayerState.BoostHelicopter;
            m_GamePlayer.StartCoroutine(JumpUp(playerAnim));
            // Scales both velocity integration and gravity in UpdateJump to one fifth, which slows
            // the whole arc.
            GameData.HelicopterMod = 0.2f;
            playerAnim.StartHelicopter();
        }
    }

    IEnumerator JumpUp( PlayerAnimation playerAnim)
    {
        // The upward kick of 10 arrives 0.8 seconds after the helicopter starts.
        yield return new WaitForSeconds(0.8f);
        m_PlayerJumpVelocity = 10.0f;
        playerAnim.ContinueHelicopter();
    }

    /// <summary>
    /// Consumes the one-shot GameData.ShouldDeathRocket flag, and returns true only on the frame
    /// the state switches to DeathRocket.
    /// </summary>
    public bool CheckDeathRocket(ref PlayerState currentState, PlayerAnimation playerAnim)
    {
        if (currentState != PlayerState.DeathRocket)
        {
            if (GameData.ShouldDeathRocket)
            {
                GameData.ShouldDeathRocket = false;
                currentState = PlayerState.DeathRocket;
                playerAnim.StartDeathRocket();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only stops the animation; currentState is left for the caller to change.
    /// </summary>
    public void EndDeathRocket(ref PlayerState currentState, PlayerAnimation playerAnim)
    {
        playerAnim.StopDeathRocket();
    }

    public void OnJump()
    {
        playerYChange.Clear();
    }

    /// <summary>
    /// Eases 0..1 into 0..1 along a half sine wave: 0 maps to sin(-90°) = -1 giving 0, 0.5 maps to
    /// 0.5, and 1 maps to 1.
    /// </summary>
    public static float SineMe(float prop)
    {
        float angle = prop * 180 - 90;
        angle = Mathf.Sin(angle * Mathf.Deg2Rad);
        angle = (angle + 1) / 2.0f;
        return angle;
    }

    public float GetXRot()
    {
        return xRot;
    }

    public float GetYRotFromVec(Vector3 v1, Vector3 v2)
    {
        // tan(x) = opp / adj
        // so to find out x
        // x = atan(opp / adj)
        float adj = 0.4f;
        float opp = v1.y - v2.y;
        // Atan2(adj, opp) measures the angle from the height difference rather than from the
        // horizontal, so the result lies in 0..180: equal heights give 90, and a front wheel 0.4
        // higher gives 45, which AngleBike turns into -45.
        float angRad = Mathf.Atan2(adj, opp);
        return (angRad / Mathf.PI) * 180;
    }

    void UpdateJump(float dTime, GamePlayer m_GamePlayer, PlayerAnimation playerAnim)
    {
        Transform playerTrans = m_GamePlayer.PlayerTransform;
		// Uses the transform's x and y but the logical z from GamePlayer.Position, and starts the
		// ray RAY_HEIGHT above the feet so it still hits when the player has sunk slightly into
		// the ground.
		playerPosAtJump = new Vector3(playerTrans.position.x, playerTrans.position.y, m_GamePlayer.Position.z) + new Vector3(0, GamePlayer.RAY_HEIGHT, 0);
        float modDistance = 0;
        int layerMask = GamePlayer.m_BreakableLayerMask;

        // If nothing is hit, this frame does no landing, integration or Position.y update at all.
        if (Physics.Raycast(playerPosAtJump, Vector3.down, out m_GroundRayCast, 1000, layerMask))
        {
            // Height of the feet above the hit surface; it is negative when the feet are below it.
            modDistance = m_GroundRayCast.distance - GamePlayer.RAY_HEIGHT;
            // Leaving grind-tagged ground while grinding and grounded drops the player back to
            // Running.
            if (m_GroundRayCast.transform.tag != "Grind" && m_GamePlayer.currentPlayerState == PlayerState.Grinding && m_GamePlayer.IsOnGround())
            {
                m_GamePlayer.currentPlayerState = PlayerState.Running;
                grindMod = 0;
            }
            else if (m_GroundRayCast.transform.tag != "Grind")
            {
                if (m_GamePlayer.IsOnGround())
                {
                    grindMod = 0;
                }
            }
            AngleBike(dTime, m_GamePlayer.currentPlayerState, layerMask, playerPosAtJump - Vector3.up * GamePlayer.RAY_HEIGHT);
            CheckRampJump(m_GamePlayer.IsOnGround(), playerAnim, m_GamePlayer, playerPosAtJump - Vector3.up * GamePlayer.RAY_HEIGHT, (m_GroundRayCast.transform.tag == "Ramp" || m_GroundRayCast.transform.tag == "MegaRamp"), 0.55f);

            // Parsed as (airborne above ground) or (still rising), so a grounded player with no
            // upward speed goes to the snap-to-ground branch.
            if (modDistance > 0 && !m_GamePlayer.IsOnGround() || m_PlayerJumpVelocity > 0)
            {
                float velocityAmount = m_PlayerJumpVelocity * dTime * GameConstants.JumpSpeedMod * GameData.HelicopterMod;
            
                m_PlayerJumpHeight += velocityAmount;

                // Lands either when the height falls below the hit point or when the feet are more
                // than 0.1 below the surface.
                if (m_PlayerJumpHeight < m_GroundRayCast.point.y || modDistance < -0.1f)
                {
                    if (m_PlayerJumpVelocity <= 0)
                    {
                        m_PlayerJumpHeight = m_GroundRayCast.point.y;
                        // Instead of resting, an insta-drop gives a strong downward speed,
                        // stronger while grinding, which is then clamped by the next landing
                        // check.
                        if (m_GamePlayer.ShouldInstaDrop())
                        {
                            if (m_GamePlayer.currentPlayerState == PlayerState.Grinding)
                            {
                                m_PlayerJumpVelocity = -43.2f;
                            }
                            else
                            {
                                m_PlayerJumpVelocity = -16.2f;
                            }
                            
                        }
                        else
                        {
                            m_PlayerJumpVelocity = 0;
                        }
                        
                        m_GamePlayer.OnJumpLanded(m_GroundRayCast.transform, m_GroundRayCast);
                    }
                    else
                    {
                        m_PlayerJumpHeight = m_GroundRayCast.point.y;
                        m_GamePlayer.OnJumpLanded(m_GroundRayCast.transform, m_GroundRayCast);
                    }
                }
                else
                {
                    bool jumping = false;
                    if (m_PlayerJumpVelocity > 0)
                    {
                        jumping = true;
                    }
                    // Gravity is skipped in Flying, DeathRocket and helicopter states unless still
                    // rising, so those states hover once velocity reaches 0.
                    if (   (m_GamePlayer.currentPlayerState != PlayerState.Flying && m_GamePlayer.currentPlayerState != PlayerState.DeathRocket && m_GamePlayer.currentPlayerState != PlayerState.BoostHelicopter  && m_GamePlayer.currentPlayerState != PlayerState.BoostHelicopterStart) || m_PlayerJumpVelocity > 0)
                    {
                        m_PlayerJumpVelocity += GameConstants.PlayerJumpGravity * dTime * GameConstants.JumpSpeedMod * GameData.HelicopterMod;
                        // Detects the apex: velocity was positive at the start of this frame and
                        // is now 0 or below.
                        if (m_PlayerJumpVelocity <= 0 && jumping)
                        {
                            // Reaching the apex from a mega ramp counts mission progress, holds
                            // Flying and schedules the end of flight.
                            if (m_GamePlayer.currentPlayerState == PlayerState.MegaRamp || m_GamePlayer.currentPlayerState == PlayerState.Flying)
                            {
                                Mission.AddProgressToMissions(MissionType.HitMegaRamp, 1.0f);
                                m_GamePlayer.currentPlayerState = PlayerState.Flying;
                                m_PlayerJumpVelocity = 0;
                                m_GamePlayer.StartCoroutine(m_GamePlayer.StopFlying());
                            }
                        }
                    }
                }
                  
            }
            else
            {
                m_PlayerJumpVelocity = 0;

                if (m_GamePlayer.ShouldInstaDrop())
                {
                    if (m_GamePlayer.currentPlayerState == PlayerState.Grinding)
                    {
                        m_PlayerJumpVelocity = -43.2f;
                    }
                    else
                    {
                        m_PlayerJumpVelocity = -16.2f;
                    }
                }
                else
                {
                    m_PlayerJumpVelocity = 0;
                }
                
                // Grounded case: the height snaps straight to the surface and landing is reported
                // every such frame.
                m_PlayerJumpHeight = m_GroundRayCast.point.y;
                m_GamePlayer.OnJumpLanded(m_GroundRayCast.transform, m_GroundRayCast);
            }

            m_GamePlayer.Position.y += m_PlayerJumpHeight;

            playerAnim.JumpDrop(m_PlayerJumpVelocity, m_GamePlayer.currentPlayerState == PlayerState.Dead, modDistance);

        }

        // Set once the player is more than 1 unit above ground; it is not cleared here.
        if (modDistance > 1)
        {
            m_GamePlayer.canJumpLand = true;
        }
    }

    public void OnSlide(PlayerAnimation playerAnim)
    {
        // Allows a new slide only when less than 0.2 of the previous slide remains, so slides can
        // be chained just before they end.
        if (m_PlayerSlide <= GRIND_MOD_VALUE)
        {
            GameAudioController.PlaySlide();
            m_PlayerSlide = 1;
            // A downward speed of 10 pulls an airborne player quickly to the ground for the slide.
            m_PlayerJumpVelocity = -10;
            playerAnim.Slide();
            Mission.AddProgressToMissions(MissionType.Slide, 1.0f);
        }
    }

    void UpdateSlide(float dTime, GamePlayer m_GamePlayer, PlayerAnimation playerAnim, Animation animation)
    {
        if (m_PlayerSlide > 0)
        {
            if (!m_GamePlayer.inPipe)
            {
                // Decays at dTime × min(multiplier, 1) × SlideMultiplier, so speed-ups above 1 do
                // not shorten the slide; inside a pipe the timer is paused.
                m_PlayerSlide -= dTime * (m_GamePlayer.PlayerUpdateTimeMultiplier < 1 ? m_GamePlayer.PlayerUpdateTimeMultiplier : 1) * GameConstants.SlideMultiplier;
            }
            if (m_PlayerSlide <= 0 || m_GamePlayer.currentPlayerState == PlayerState.Grinding)
            {
                // Parsed as (grounded, not rising and not Idle) or grinding; only then does the
                // slide end.
                if (m_GamePlayer.IsOnGround() && m_PlayerJumpVelocity <= 0 && m_GamePlayer.currentPlayerState != PlayerState.Idle || m_GamePlayer.currentPlayerState == PlayerState.Grinding)
                {
                    m_PlayerSlide = 0;
                    playerAnim.CheckSlide();
                }
                else if (animation.IsPlaying(PlayerAnimation.SLIDE))
                {
                        // While still airborne with the slide animation playing, this frame's
                        // decay is added back so the timer hovers near zero until landing.
                        m_PlayerSlide += dTime * (m_GamePlayer.PlayerUpdateTimeMultiplier < 1 ? m_GamePlayer.PlayerUpdateTimeMultiplier : 1) * GameConstants.SlideMultiplier;
                }
            }
        }

    }
    void UpdateLean(float dTime, PlayerState currentPlayerState, GamePlayer m_GamePlayer)
    {
        // Reset every frame; only UpdateTilt sets these rotations.
        gliderRot = 0;
        bikeRot = 0;

        // Parsed as Flying, DeathRocket, or (Halfpipe and not at the half-pipe end); these states
        // use accelerometer tilt.
        if (currentPlayerState == PlayerState.Flying || currentPlayerState == PlayerState.DeathRocket || currentPlayerState == PlayerState.Halfpipe && GameData.PlayerCurrentCell.CellType != enCellType.Half_Pipe_End)
        {
            UpdateTilt(dTime, m_GamePlayer);
        }
        else
        {
            if (GameData.PlayerCurrentCell.CellType == enCellType.Half_Pipe_End)
            {
                m_TargetTilt = 0;
            }
            // The target is clamped to [-1.5, 1.5] before grindMod is added.
            m_TargetTilt = Mathf.Max(m_TargetTilt, -1.5f);
            m_TargetTilt = Mathf.Min(m_TargetTilt, 1.5f);

            bool stillChanging = false;


            if (m_tilt < m_TargetTilt + grindMod)
            {
                // The step grows with run speed relative to MinSpeed and is capped at the
                // remaining gap; for example a step of 0.3 with a gap of 1 moves 0.3, and a step
                // of 0.3 with a gap of 0.1 moves 0.1.
                float increment = GameConstants.TiltSpeed * dTime * (GameData.PlayerRunSpeed / GameConstants.MinSpeed) * (currentPlayerState == PlayerState.DeathRocket ? 0.05f : 1);
                float toTarget = m_TargetTilt - m_tilt + grindMod;
                m_tilt += Mathf.Min(increment, toTarget);
                stillChanging = true;
            }
            if (m_tilt > m_TargetTilt + grindMod)
            {
                float increment = -GameConstants.TiltSpeed * dTime * (GameData.PlayerRunSpeed / GameConstants.MinSpeed) * (currentPlayerState == PlayerState.DeathRocket ? 0.05f : 1);
                float toTarget = m_TargetTilt - m_tilt + grindMod;
                m_tilt += Mathf.Max(increment, toTarget);
                stillChanging = true;
            }
            // checkSides is cleared only when the tilt is already at its target.
            if (!stillChanging)
            {
                m_GamePlayer.checkSides = false;
            }

        }
        // The camera rolls against the lean at 10 degrees per unit of tilt.
        GameData.CameraZRotation = -m_tilt * 10;
        // The tilt is applied as a sideways offset to Position every frame.
        m_GamePlayer.Position += Vector3.right * m_tilt;
    }

    /// <summary>
    /// Clamp limits are 1.5 × maxTilt: ±4.5 when Flying, ±2.25 in Halfpipe, otherwise ±1.5.
    /// </summary>
    public void UpdateTilt(float dTime, GamePlayer m_GamePlayer)
    {
        float lerpAmount = 1;
        float maxTilt = 1;
        if (m_GamePlayer.currentPlayerState == PlayerState.Flying)
        {
            maxTilt = 3;
        }
        else if (m_GamePlayer.currentPlayerState == PlayerState.Halfpipe)
        {
            maxTilt = 1.5f;
        }


        float accelerometerMod = 3;
        // The target is device x acceleration × 21.9 (for example 0.1 gives 2.19), approached at
        // Time.deltaTime rather than the passed dTime.
        m_GliderTilt = Mathf.Lerp(m_GliderTilt, Input.acceleration.x * 7.3f * accelerometerMod, Time.deltaTime * lerpAmount);
        if (m_GliderTilt < -(1.5f * maxTilt))
        {
            m_GliderTilt = -(1.5f * maxTilt);
        }
        else if (m_GliderTilt > 1.5f * maxTilt)
        {
            m_GliderTilt = 1.5f * maxTilt;
        }

        // Both rotations use the tilt from before this frame's lerp.
        gliderRot = (m_tilt - m_GliderTilt) * 10;
        bikeRot = (m_tilt) * 10;
        m_tilt = Mathf.Lerp(m_tilt, m_GliderTilt, 6 * dTime * m_GamePlayer.PlayerUpdateTimeMultiplier);
    }
}
