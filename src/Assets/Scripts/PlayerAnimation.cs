/*
 * Picks and plays named legacy Animation clips on the player model, and on the hoverboard model
 * while the static onHoverboard flag is set, in response to game events and a per-update check.
 * Event methods such as Jump, Slide, Stumble, PlayDeathAnim and StartHelicopter play a clip at
 * once and record an AnimationState. CheckRightAnimationPlaying is then called each game update
 * with the current PlayerState, and from the recorded state it restarts the right follow-up clip
 * once the previous one has finished. Most clip names come from properties that switch between
 * hoverboard and on-foot names. Most plays go through PlayPlayerAnimation, which drops all but the
 * helicopter clips while a helicopter boost is active.
 */
using System;

public class PlayerAnimation
{
	/// <summary>
	/// Held in m_playerAnimationState. It records what the last event asked for, not always the
	/// clip that is actually playing: HIT_BANANA and SWIM deaths both record HIT_MOVING.
	/// </summary>
	public enum AnimationState
	{
		RUNNING,
		RAMP_RUNNING,
		JUMPING,
		DOUBLE_JUMPING,
		FALLING,
		SLIDING,
		HIT_LARGE,
		HIT_MOVING,
		HIT_JUMP,
		HIT_DUCK,
		STUMBLE_LEFT,
		STUMBLE_RIGHT,
		HELMET_HIT,
		RAMP_JUMP,
		FLYING,
		HELICOPTER,
		HELICOPTER_START,
		RIDE_DEATH_ROCKET,
		GRINDING,
		END_HOVERBOARD,
	}

	/// <summary>
	/// RAMP_RUN, MEGA_RAMP_FLY and MEGA_RAMP_RIDE all name the same "Fast" clip, so an IsPlaying
	/// check on one of them is also true for the others.
	/// </summary>
	public const string RAMP_RUN = "Fast";
	public const string RAMP_START = "Drive2Fast";

	public const string HIT_MOVING = "Hit_Moving";
	public const string HIT_JUMP = "Hit_Jump";
	public const string HIT_DUCK = "Hit_Duck";
	/// <summary>
	/// Off the hoverboard, STUMBLE_LEFT, STUMBLE_RIGHT and HelmetHit all resolve to this same
	/// "Stumble" clip.
	/// </summary>
	private const string HELMET_HIT = "Stumble";

	// USED FOR HIT_LARGE
	private const string HIT_BANANA = "Hit_Large";

	/// <summary>
	/// CHOPPER_START is also the on-foot clip that RUN returns, so the run clip "Drive" gets
	/// through the helicopter filter in PlayPlayerAnimation.
	/// </summary>
	public const string CHOPPER_START = "Drive";
	public const string CHOPPER_FLY = "HelicopterFly";

	public const string MEGA_RAMP_LAUNCH 	= "JumpStart";
	public const string MEGA_RAMP_FLY 		= "Fast";
	public const string MEGA_RAMP_DROP 		= "JumpLand";
	public const string MEGA_RAMP_RIDE 		= "Fast";

	public const string RIDE_DEATH_ROCKET = "DeathRocket_Loop";
	public const string START_DEATH_ROCKET = "DeathRocketStart";
	public const string END_DEATH_ROCKET = "DeathRocket_End";

	private const string END_HOVERBOARD = "Hb_Expire";
	private const string HOVER_CLOSE = "Jump_Land";

	/// <summary>
	/// Each property below returns the hoverboard clip name when the static onHoverboard flag is
	/// set and the on-foot name otherwise. The flag is read on every access, not cached.
	/// </summary>
	public string RUN
	{
		get
		{
			if(onHoverboard)
				return "Hb_Ride";
			else
				return CHOPPER_START;
		}
	}
	public string MOVE_LEFT
	{
		get
		{
			if(onHoverboard)
				return "Hb_Turn_left";
			else
				return "Move_Left";
		}
	}
	public string MOVE_RIGHT
	{
		get
		{
			if(onHoverboard)
				return "Hb_Turn_Right";
			else
				return "Move_Right";
		}
	}
	public string JUMP1
	{
		get
		{
			if(onHoverboard)
				return "Hb_Jump_01";
			else
				return "Jump";
		}
	}
	public string JUMP2
	{
		get
		{
			if(onHoverboard)
				return "Hb_Jump_02";
			else
				return "Jump2";
		}
	}
	public string JUMP3
	{
		get
		{
			if(onHoverboard)
				return "Hb_Jump_03";
			else
				return "Jump3";
		}
	}
	public string DOUBLE_JUMP
	{
		get
		{
			if(onHoverboard)
				return "Hb_Double_Jump";
			else
				return "DoubleJump";
		}
	}
	public string JUMP_DROP
	{
		get
		{
			if(onHoverboard)
				return "Hb_Jump_Drop";
			else
				return "Jump_Drop";
		}
	}
	/// <summary>
	/// Off the board this is "JumpLand", the same clip StopGlide plays as MEGA_RAMP_DROP.
	/// </summary>
	public string JUMP_LAND
	{
		get
		{
			if(onHoverboard)
				return "Hb_Jump_Land";
			else
				return PlayerAnimation.MEGA_RAMP_DROP;
		}
	}
	/// <summary>
	/// Static because it reads only the static flag. It returns "Duck" in both branches.
	/// </summary>
	public static string SLIDE
	{
		get
		{
			if(onHoverboard)
				return "Duck";
			else
				return "Duck";
		}
	}
	public string HIT_LARGE
	{
		get
		{
			if(onHoverboard)
				return "Hb_Stumble";
			else
				return PlayerAnimation.HIT_BANANA;
		}
	}
	public string STUMBLE_LEFT
	{
		get
		{
			if(onHoverboard)
				return "Hb_Stumble";
			else
				return PlayerAnimation.HELMET_HIT;
		}
	}

	public string STUMBLE_RIGHT
	{
		get
		{
			if(onHoverboard)
				return "Hb_Stumble";
			else
			return PlayerAnimation.HELMET_HIT;
		}
	}
	/// <summary>
	/// Returns the same names as JUMP3, so JumpDrop's RAMP_JUMP check also matches a third-variant
	/// normal jump.
	/// </summary>
	public string RAMP_JUMP
	{
		get
		{
			if(onHoverboard)
				return "Hb_Jump_03";
			else
				return "Jump3";
		}
	}
	public string SWIM
	{
		get
		{
			if(onHoverboard)
				return "Hb_Swim";
			else
				return "Swim";
		}
	}
	public string GRIND_RIGHT_START
	{
		get
		{
			if(onHoverboard)
				return "Hb_Grind_Start";
			else
				return "Grind_Start";
		}
	}
	public string GRIND_RIGHT
	{
		get
		{
			if(onHoverboard)
				return "Hb_Grind_Idle";
			else
				return "Grind_Idle";
		}

	}

	/// <summary>
	/// Static, so it is shared by every instance. The constructor resets it to false.
	/// </summary>
	private static bool onHoverboard = false;

	private bool playedStartRun;
	/// <summary>
	/// True once the grind start clip has been launched, so the GRINDING case can choose between
	/// the idle loop and the start clip. Every non-grinding branch of the update clears it.
	/// </summary>
	private bool startedGrind;
	/// <summary>
	/// Set after RAMP_START has played once on a hill or mega ramp. PlayRun clears it on normal
	/// ground, so the next hill entry plays the start clip again.
	/// </summary>
	private bool rampStarted;

	/// <summary>
	/// Overwritten at the top of each update. PlayRun, JumpDrop and PlayPlayerAnimation read the
	/// value from the most recent update.
	/// </summary>
	private PlayerState currentPlayerState = PlayerState.Running;
	public PlayerAnimation.AnimationState m_playerAnimationState;

	private UnityEngine.GameObject m_PlayerObject;
	private UnityEngine.GameObject m_PlayerHoverBoard;

	private UnityEngine.GameObject m_PlayerDeathRocketObject;

	// Grind Sparks
	UnityEngine.ParticleSystem GrindSparks;
	/// <summary>
	/// Cached in the constructor so the grinding update can move the sparks onto the player each
	/// frame.
	/// </summary>
	UnityEngine.Transform grindSparkTransform;
	UnityEngine.Transform playerTransform;
	// Grind Sparks

	public PlayerAnimation(UnityEngine.GameObject m_PlayerObject, UnityEngine.GameObject m_PlayerHoverBoard, UnityEngine.GameObject m_PlayerDeathRocketObject, UnityEngine.ParticleSystem GrindSparks)
	{
		this.playedStartRun = false;

		// The sparks start stopped, and the Grinding branch starts them only while on the ground.
		// GrindSparks, m_PlayerObject and m_PlayerHoverBoard are dereferenced here, so they must
		// be non-null.
		this.GrindSparks = GrindSparks;
		this.GrindSparks.Stop();
		this.grindSparkTransform = GrindSparks.transform;

		this.m_PlayerObject = m_PlayerObject;
		this.playerTransform = m_PlayerObject.transform;

		this.m_PlayerHoverBoard = m_PlayerHoverBoard;

		this.m_PlayerDeathRocketObject = m_PlayerDeathRocketObject;

		//disable hoverboard
		onHoverboard = false;
		this.m_PlayerHoverBoard.SetActive(false);
	}

	// Called when the custom game cycle update happens
	public void CheckRightAnimationPlaying (bool IsOnGround, PlayerState currentState)
	{
		// Stored before any clip is chosen, because PlayRun and PlayPlayerAnimation both branch on
		// it.
		currentPlayerState = currentState;

		if(currentPlayerState == PlayerState.Running
		   || currentPlayerState == PlayerState.OnHill
		   || currentPlayerState == PlayerState.MegaRamp
		   || currentPlayerState == PlayerState.Halfpipe
		   || currentPlayerState == PlayerState.BoostHelicopter
		   || currentPlayerState == PlayerState.BoostHelicopterStart)
		{
			startedGrind = false;

			switch(m_playerAnimationState)
			{
				// Keeps "Fast" going once the launch clip has ended, without cutting the launch
				// short.
				case PlayerAnimation.AnimationState.FLYING:
				if(!m_PlayerObject.animation.IsPlaying(MEGA_RAMP_LAUNCH) && !m_PlayerObject.animation.IsPlaying(MEGA_RAMP_FLY))
					PlayPlayerAnimation(MEGA_RAMP_FLY);
				break;
				
				case PlayerAnimation.AnimationState.HELICOPTER_START:
				if(!m_PlayerObject.animation.IsPlaying(CHOPPER_START))
					PlayPlayerAnimation(CHOPPER_START);
				break;
				
				case PlayerAnimation.AnimationState.HELICOPTER:
				if(!m_PlayerObject.animation.IsPlaying(CHOPPER_FLY))
					PlayPlayerAnimation(CHOPPER_FLY);
				break;
				
				// Stumbles, helmet hits and slides return to running only after the player has
				// landed and the clip has finished.
				case PlayerAnimation.AnimationState.STUMBLE_LEFT:
				if(IsOnGround && !m_PlayerObject.animation.IsPlaying(STUMBLE_LEFT))
					PlayRun();
				break;
				
				case PlayerAnimation.AnimationState.STUMBLE_RIGHT:
				if(IsOnGround && !m_PlayerObject.animation.IsPlaying(STUMBLE_RIGHT))
					PlayRun();
				break;
				
				case PlayerAnimation.AnimationState.HELMET_HIT:
				if(IsOnGround && !m_PlayerObject.animation.IsPlaying(HELMET_HIT))
					PlayRun();
				break;
				
				case PlayerAnimation.AnimationState.SLIDING:
				if(IsOnGround && !m_PlayerObject.animation.IsPlaying(SLIDE))
					PlayRun();
				break;
				
				case PlayerAnimation.AnimationState.RUNNING:
				// Restarts the run only when no run, landing, "Fast", lane-change or
				// hoverboard-expiry clip is playing, so each of those plays to its end. Ramp
				// running stays untouched because MEGA_RAMP_FLY is "Fast".
				if(!m_PlayerObject.animation.IsPlaying(RUN) 
				   && !m_PlayerObject.animation.IsPlaying(JUMP_LAND) 
				   && !m_PlayerObject.animation.IsPlaying(MEGA_RAMP_FLY)
				   && !m_PlayerObject.animation.IsPlaying(MOVE_LEFT)
				   && !m_PlayerObject.animation.IsPlaying(MOVE_RIGHT)
				   && !m_PlayerObject.animation.IsPlaying(END_HOVERBOARD))
				{
					PlayRun();
				}
				break;
				
				case PlayerAnimation.AnimationState.FALLING:
				// Ends a fall once grounded, unless a run, lane-change or duck clip has already
				// taken over.
				if(IsOnGround
				   && !m_PlayerObject.animation.IsPlaying(RUN)
				   && !m_PlayerObject.animation.IsPlaying(MOVE_LEFT)
				   && !m_PlayerObject.animation.IsPlaying(MOVE_RIGHT)
				   && !m_PlayerObject.animation.IsPlaying(SLIDE))
					PlayRun();
				break;
			}
		}
		else if(currentPlayerState == PlayerState.Flying)
		{
			startedGrind = false;

			switch(m_playerAnimationState)
			{
				case PlayerAnimation.AnimationState.FLYING:
				if(!m_PlayerObject.animation.IsPlaying(MEGA_RAMP_LAUNCH) && !m_PlayerObject.animation.IsPlaying(MEGA_RAMP_FLY))
					PlayPlayerAnimation(MEGA_RAMP_FLY);
				break;
			}
		}
		else if(currentPlayerState == PlayerState.DeathRocket)
		{
			startedGrind = false;

			switch(m_playerAnimationState)
			{
				case PlayerAnimation.AnimationState.RIDE_DEATH_ROCKET:
				// The loop starts only after both the start and end clips are done. It is played
				// directly on the player and the rocket, bypassing PlayPlayerAnimation's
				// helicopter filter and hoverboard mirroring.
				if(!m_PlayerObject.animation.IsPlaying(RIDE_DEATH_ROCKET) &&
				   !m_PlayerObject.animation.IsPlaying(START_DEATH_ROCKET) &&
				   !m_PlayerObject.animation.IsPlaying(END_DEATH_ROCKET))
				{
					this.m_PlayerObject.animation.Play(RIDE_DEATH_ROCKET);
					this.m_PlayerDeathRocketObject.animation.Play(RIDE_DEATH_ROCKET);
				}
				break;
			}
		}
		else if(currentPlayerState == PlayerState.Grinding)
		{
			// The sparks follow the player only while grounded on the rail, and stop when
			// airborne.
			if(IsOnGround)
			{
				if(!GrindSparks.isPlaying) GrindSparks.Play();
				grindSparkTransform.position = playerTransform.position;
			}
			else
			{
				if(GrindSparks.isPlaying) GrindSparks.Stop();
			}

			switch(m_playerAnimationState)
			{
				// Coming from falling, running or sliding, the grind start clip plays and the
				// state switches to GRINDING.
				case PlayerAnimation.AnimationState.FALLING:

				if(!m_PlayerObject.animation.IsPlaying(GRIND_RIGHT_START))
				{
					PlayPlayerAnimation(GRIND_RIGHT_START);
					m_playerAnimationState = PlayerAnimation.AnimationState.GRINDING;
					startedGrind = true;
				}
				
				break;
				
				case PlayerAnimation.AnimationState.GRINDING:
				// Acts once both grind clips have stopped. If the start clip has already run, it
				// crossfades into the idle clip; otherwise it plays the start first. Example:
				// entering from RUNNING plays the start clip and sets startedGrind; when it ends,
				// the next update crossfades to idle.
				if(!m_PlayerObject.animation.IsPlaying(GRIND_RIGHT) && !m_PlayerObject.animation.IsPlaying(GRIND_RIGHT_START))
				{
					if(startedGrind)
					{
						PlayPlayerAnimation(GRIND_RIGHT, true);
						m_playerAnimationState = PlayerAnimation.AnimationState.GRINDING;
					}
					else
					{
						startedGrind = true;
						PlayPlayerAnimation(GRIND_RIGHT_START);
						m_playerAnimationState = PlayerAnimation.AnimationState.GRINDING;
					}
				}

				break;
				
				case PlayerAnimation.AnimationState.RUNNING:

				if(!m_PlayerObject.animation.IsPlaying(GRIND_RIGHT_START))
				{
					PlayPlayerAnimation(GRIND_RIGHT_START);
					m_playerAnimationState = PlayerAnimation.AnimationState.GRINDING;
					startedGrind = true;
				}
				
				break;
				
				case PlayerAnimation.AnimationState.SLIDING:

				if(!m_PlayerObject.animation.IsPlaying(GRIND_RIGHT_START))
				{
					PlayPlayerAnimation(GRIND_RIGHT_START);
					m_playerAnimationState = PlayerAnimation.AnimationState.GRINDING;
					startedGrind = true;
				}
				
				break;
				
				case PlayerAnimation.AnimationState.JUMPING:

				// From a jump, the grind begins only after landing and after every jump and grind
				// clip has finished. Until then startedGrind is held false.
				if(IsOnGround
				   && !m_PlayerObject.animation.IsPlaying(GRIND_RIGHT_START)
				   && !m_PlayerObject.animation.IsPlaying(GRIND_RIGHT)
				   && !m_PlayerObject.animation.IsPlaying(JUMP1)
				   && !m_PlayerObject.animation.IsPlaying(JUMP2)
				   && !m_PlayerObject.animation.IsPlaying(JUMP3)
				   && !m_PlayerObject.animation.IsPlaying(DOUBLE_JUMP))
				{
					PlayPlayerAnimation(GRIND_RIGHT_START);
					m_playerAnimationState = PlayerAnimation.AnimationState.GRINDING;
					startedGrind = true;
				}
				else
				{
					startedGrind = false;
					int i = UnityEngine.Random.Range(0, 1);
				}
				break;
			}
		}
	}

	//when the jump ACTION starts
	public void Jump(bool doubleJump)
	{
		// Without a double jump, one of three jump clips is picked at random.
		String animationToPlay = JUMP1;

		if(!doubleJump)
		{
			// The integer overload excludes the upper bound, so this yields 0, 1 or 2, each
			// mapping to one jump clip.
			var randJump = UnityEngine.Random.Range(0, 3);

			if(randJump == 0)
				animationToPlay = JUMP1;
			else if(randJump == 1)
				animationToPlay = JUMP2;
			else animationToPlay = JUMP3;
		}
		else
		{
			animationToPlay = DOUBLE_JUMP;
		}
		// Crossfaded. Double jumps also record JUMPING, so the update treats both the same way.
		PlayPlayerAnimation(animationToPlay, true);
		m_playerAnimationState = PlayerAnimation.AnimationState.JUMPING;
	}

	public void Slide()
	{
		// Any clip still playing is stopped before the crossfade into the duck clip.
		if(m_PlayerObject.animation.IsPlaying(SLIDE) || m_PlayerObject.animation.isPlaying)
		{
			m_PlayerObject.animation.Stop();
		}

		PlayPlayerAnimation(SLIDE, true);
		m_playerAnimationState = PlayerAnimation.AnimationState.SLIDING;
	}

	public void ChangeLane(bool left, bool IsOnGround)
	{
		// The dodge sound plays on every call, whether or not the clip restarts.
		GameAudioController.PlayDodge();
		if(left)
		{
			if(m_PlayerObject.animation.IsPlaying(MOVE_LEFT))
			{
				// Repeating the same lane change rewinds the clip to its start and crossfades it
				// in again.
				m_PlayerObject.animation.Rewind(MOVE_LEFT);
				PlayPlayerAnimation(MOVE_LEFT, true);
			}
			else
			{
				// On the ground the clip plays outright; in the air it is crossfaded.
				if(IsOnGround)
					PlayPlayerAnimation(MOVE_LEFT);
				else
					PlayPlayerAnimation(MOVE_LEFT, true);
			}
		}
		else
		{
			if(m_PlayerObject.animation.IsPlaying(MOVE_RIGHT))
			{
				m_PlayerObject.animation.Rewind(MOVE_RIGHT);
				PlayPlayerAnimation(MOVE_RIGHT, true);
			}
			else
			{
				if(IsOnGround)
					PlayPlayerAnimation(MOVE_RIGHT);
				else
					PlayPlayerAnimation(MOVE_RIGHT, true);
			}
		}
	}

	/// <summary>
	/// The state is set before the crossfade. The update's stumble cases return to running once the
	/// player is grounded and the clip is done.
	/// </summary>
	public void Stumble(bool left)
	{
		if(left)
		{
			m_playerAnimationState = PlayerAnimation.AnimationState.STUMBLE_LEFT;
			PlayPlayerAnimation(STUMBLE_LEFT, true);
		}
		else
		{
			m_playerAnimationState = PlayerAnimation.AnimationState.STUMBLE_RIGHT;
			PlayPlayerAnimation(STUMBLE_RIGHT, true);
		}
	}

	public void HelmetHit()
	{
		m_playerAnimationState = PlayerAnimation.AnimationState.HELMET_HIT;
		// Played outright, not crossfaded. The update's HELMET_HIT case returns to running
		// afterwards.
		PlayPlayerAnimation(HELMET_HIT);
	}

	public void UpdateAnimationSpeeds(float PlayerUpdateTimeMultiplier)
	{
	}

	public void JumpDrop(float m_PlayerJumpVelocity, bool IsDead, float distance)
	{
		if(!IsDead)
		{
			// Starts a drop only when not dead, not already in a drop, duck or jump clip, and not
			// flying, in a helicopter or on a death rocket.
			if(!m_PlayerObject.animation.IsPlaying(JUMP_DROP)
			   && !m_PlayerObject.animation.IsPlaying(SLIDE)
			   && !m_PlayerObject.animation.IsPlaying(JUMP1)
			   && !m_PlayerObject.animation.IsPlaying(JUMP2)
			   && !m_PlayerObject.animation.IsPlaying(JUMP3) 
			   && !m_PlayerObject.animation.IsPlaying(DOUBLE_JUMP)
			   && !m_PlayerObject.animation.IsPlaying(RAMP_JUMP)
			   && m_playerAnimationState != PlayerAnimation.AnimationState.FLYING
			   && m_playerAnimationState != PlayerAnimation.AnimationState.HELICOPTER
			   && m_playerAnimationState != PlayerAnimation.AnimationState.RIDE_DEATH_ROCKET)
			{
				// Landing, stumble and hoverboard-expiry clips are also left to finish first.
				if(!m_PlayerObject.animation.IsPlaying(MEGA_RAMP_DROP)
				   && !m_PlayerObject.animation.IsPlaying(HELMET_HIT)
				   && !m_PlayerObject.animation.IsPlaying(JUMP_LAND)
				   && !m_PlayerObject.animation.IsPlaying(END_HOVERBOARD))
				{
					//Normal movement
					if(currentPlayerState == PlayerState.Running || currentPlayerState == PlayerState.Halfpipe )
					{
						// The threshold depends on terrain. Example: a distance of 0.4 plays the
						// drop while Running, but not OnHill, where it must exceed 0.5.
						if(distance > 0.3f)
							PlayPlayerAnimation(JUMP_DROP, true);

						// FALLING is recorded even when the drop clip is skipped, so the update's
						// FALLING case returns to running after touchdown.
						m_playerAnimationState = PlayerAnimation.AnimationState.FALLING;
					}
					else if(currentPlayerState == PlayerState.OnHill || currentPlayerState == PlayerState.MegaRamp)
					{
						if(distance > 0.5f)
							PlayPlayerAnimation(JUMP_DROP, true);

						m_playerAnimationState = PlayerAnimation.AnimationState.FALLING;
					}
				}
			}
		}
	}

	public void CheckSlide()
	{
		// Returns to running once the duck clip ends, except while riding the death rocket.
		if(!m_PlayerObject.animation.IsPlaying(SLIDE) && m_playerAnimationState != AnimationState.RIDE_DEATH_ROCKET)
			PlayRun();
	}

	/// <summary>
	/// Each death type maps to a clip, played outright, and a state. DEFAULT and unknown types both
	/// use HIT_LARGE.
	/// </summary>
	public void PlayDeathAnim(AGObstacleDefinition.AnimationType deathAnim)
	{
		switch(deathAnim)
		{
			case AGObstacleDefinition.AnimationType.DEFAULT:
			PlayPlayerAnimation(HIT_LARGE);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_LARGE;
			break;

			case AGObstacleDefinition.AnimationType.HIT_LARGE:
			PlayPlayerAnimation(HIT_LARGE);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_LARGE;
			break;
			
			case AGObstacleDefinition.AnimationType.HIT_DUCK:
			PlayPlayerAnimation(HIT_DUCK);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_DUCK;
			break;

			case AGObstacleDefinition.AnimationType.HIT_JUMP:
			PlayPlayerAnimation(HIT_JUMP);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_JUMP;
			break;

			case AGObstacleDefinition.AnimationType.HIT_MOVING:
			
			GameAudioController.PlayCarSkid();
			
			PlayPlayerAnimation(HIT_MOVING);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_MOVING;
			break;

			// Off the board this plays the same "Hit_Large" clip as HIT_LARGE but records
			// HIT_MOVING.
			case AGObstacleDefinition.AnimationType.HIT_BANANA:
			PlayPlayerAnimation(HIT_BANANA);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_MOVING;
			break;

			case AGObstacleDefinition.AnimationType.SWIM:
			// The splash sound plays before the swim clip.
			AudioManager.Manager.PlaySound(GameAudioController.Instance.WaterSplash);
			PlayPlayerAnimation(SWIM);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_MOVING;
			break;

			default:
			PlayPlayerAnimation(HIT_LARGE);
			m_playerAnimationState = PlayerAnimation.AnimationState.HIT_LARGE;
			break;
		}
	}

	public void StartHoverboard()
	{
	}
	
	public void StopHoverboard()
	{
	}

	public void RampJump()
	{
		// Same clip names as JUMP3, but played outright rather than crossfaded.
		PlayPlayerAnimation(RAMP_JUMP);
		m_playerAnimationState = PlayerAnimation.AnimationState.RAMP_JUMP;
	}

	public void JumpLand()
	{
		// Lands only out of a drop clip. The RUNNING state it sets makes the update wait for the
		// landing clip to end before running again.
		if(m_PlayerObject.animation.IsPlaying(JUMP_DROP))
		{
			PlayPlayerAnimation(JUMP_LAND);
			m_playerAnimationState = PlayerAnimation.AnimationState.RUNNING;
		}
	}

	public void StartHelicopter()
	{
		// The state is set first so that the update's HELICOPTER_START case keeps "Drive" going.
		m_playerAnimationState = PlayerAnimation.AnimationState.HELICOPTER_START;
		if(!m_PlayerObject.animation.IsPlaying(CHOPPER_START))
			PlayPlayerAnimation(CHOPPER_START);
	}
	public void ContinueHelicopter()
	{
		// Only the state changes; the next update starts the fly clip.
		m_playerAnimationState = PlayerAnimation.AnimationState.HELICOPTER;
	}
	public void StopHelicopter()
	{
		// The next update sees RUNNING and restarts the run once the listed clips are idle.
		m_playerAnimationState = PlayerAnimation.AnimationState.RUNNING;
	}

	public void StopGlide()
	{
		m_playerAnimationState = PlayerAnimation.AnimationState.FALLING;
		// Records FALLING, so the update returns to running after touchdown.
		PlayPlayerAnimation(MEGA_RAMP_DROP);
	}

	public void StartDeathRocket()
	{
		// The rocket object is shown, but only the player plays the start clip. The update later
		// plays the loop on both.
		m_PlayerDeathRocketObject.SetActive(true);
		PlayPlayerAnimation(START_DEATH_ROCKET);
		m_playerAnimationState = PlayerAnimation.AnimationState.RIDE_DEATH_ROCKET;
	}

	public void StopDeathRocket()
	{
		// Played directly on both models and m_playerAnimationState is left unchanged. While this
		// clip plays, the update does not restart the loop.
		this.m_PlayerDeathRocketObject.animation.Play(END_DEATH_ROCKET);
		this.m_PlayerObject.animation.Play(END_DEATH_ROCKET);
	}

	private void PlayRun(bool forceReset = false)
	{
		//play ready step here when on cliff
		if( currentPlayerState == PlayerState.OnHill 
		   || currentPlayerState == PlayerState.MegaRamp)
		{
			//New start for On Hill, could do extra stuff in here if we wanted to 
			if(!rampStarted
			   && !m_PlayerObject.animation.IsPlaying(RAMP_RUN)
			   && !m_PlayerObject.animation.IsPlaying(RAMP_START))
			{
				// On a hill or mega ramp, the first call plays the ramp start clip once. Later
				// calls play "Fast" only after that clip has finished.
				PlayPlayerAnimation(RAMP_START);
				rampStarted = true;
			}
			else if(!m_PlayerObject.animation.IsPlaying(RAMP_START))//Only replay RUN if Ramp Start Ready has had a 'turn'
			{
				PlayPlayerAnimation(RAMP_RUN);
			}

			m_playerAnimationState = PlayerAnimation.AnimationState.RUNNING;
		}
		else
		{
			// Stops every clip so that the run crossfade begins from a stopped animation.
			if(forceReset)
				m_PlayerObject.animation.Stop();

			PlayPlayerAnimation(RUN, true);
			
			m_playerAnimationState = PlayerAnimation.AnimationState.RUNNING;
			// Cleared so that the next hill or mega ramp entry plays the ramp start clip again.
			rampStarted = false; //reset
		}
	}

	private void PlayPlayerAnimation(string anim, bool crossfade = false)
	{
		// During a helicopter boost, only "Drive" and "HelicopterFly" get through. Example: a
		// jump's "Jump" is dropped silently, but PlayRun's "Drive" plays.
		if(currentPlayerState == PlayerState.BoostHelicopter || currentPlayerState == PlayerState.BoostHelicopterStart)
		{
			if(anim != CHOPPER_FLY && anim != CHOPPER_START)
				return;
		}
		//Play fresh anim
		if(!crossfade)
		{
			// The hoverboard model mirrors every clip the player plays while the flag is set,
			// using the same name and the same play mode.
			m_PlayerObject.animation.Play(anim);
			if (onHoverboard)
				m_PlayerHoverBoard.animation.Play(anim);
		}
		//Crossfade over
		else
		{
			m_PlayerObject.animation.CrossFade(anim);
			if (onHoverboard)
				m_PlayerHoverBoard.animation.CrossFade(anim);
		}
	}


}
