/*
 * Central sound hub. Awake stores this component in the static Instance. Each static Play/Stop
 * method reads Inspector-assigned clips from that Instance and passes them to
 * AudioManager.Manager. Music and ambience go straight to the main camera's AudioSource. Clip
 * groups held in arrays are played by a random pick. PlayRiding, given the ground flag and player
 * state, keeps a private ride state so that looping clips start and stop only when that state
 * changes, and ResetSounds returns it to NONE. Start links the video manager's shown and dismissed
 * events to pausing and restoring sound.
 */
using UnityEngine;
using System;
using Magic;

public class GameAudioController : MonoBehaviour
{
    #region Private Fields
    /// <summary>
    /// Ride categories tracked by PlayRiding. NONE means no ride loop is active; ResetSounds and
    /// the NONE/DeathRocket branch both return to it, so the next PlayRiding call always makes a
    /// fresh transition.
    /// </summary>
    private enum RideState { NONE, NORMAL, MEGA_HILL, MEGA_RAMP, FLYING, GRINDING, INAIR };

    /// <summary>
    /// Last state entered by PlayRiding. Each branch compares against it, so loops start or stop
    /// once per change of state rather than on every call. It starts at NONE, the enum's first
    /// value.
    /// </summary>
    private RideState m_CurrentRideState;
    #endregion


    private const float TIME_BEFORE_COIN_RESET = 0.8f;

    /// <summary>
    /// Air time in seconds at or above which PlayLand picks a skid landing. The boundary is
    /// inclusive: 1.0 gives a skid landing, 0.99 a plain one.
    /// </summary>
    private const float TIME_BEFORE_SKID = 1.0f;

    /// <summary>
    /// Holds Time.time from the most recent PlayCoin call, so it is a timestamp rather than an
    /// elapsed duration.
    /// </summary>
    [HideInInspector]
    public float timeSinceLastCoinIncrease = 0.0f;

    [HideInInspector]
    public int currentCoin = 0;

    /// <summary>
    /// Set by Awake, and every static method goes through it, so an Awake must have run before they
    /// are called. Only the mission, shop and popup-open methods check it for null. If several
    /// instances exist, the last one to wake wins.
    /// </summary>
    public static GameAudioController Instance;

    /// <summary>
    /// Only element 0 is ever played, by PlayCoin.
    /// </summary>
    public AudioClip[] MoneyChings;


    public AudioClip MenuForward;
    public AudioClip MenuBack;
    public AudioClip MenuBongoTry;
    public AudioClip FacebookOpen;
    public AudioClip ShopUpgrade;
    public AudioClip MenuAchievement;

    public AudioClip MenuMultiplierPower;

    public AudioClip Countdown;
    public AudioClip CountdownGo;

    public AudioClip ScoreTally;
    public AudioClip ScoreTallyEnd;

    public AudioClip StandardUIClick;

    public AudioClip UIUnlock;
    public AudioClip BackUIClick;

    public AudioClip HighScore;
    public AudioClip HighScoreSting;

    public AudioClip Star;
    public AudioClip GameOverTimer;

    // Riding
    public AudioClip RideNormal;
    public AudioClip RideFreewheel;
    public AudioClip RidePower;
    public AudioClip Flying;
    public AudioClip WoodRamp;

    public AudioClip WaterSplash;

    // Jumping & landing
    public AudioClip[] Jumps;
    public AudioClip[] Slides;
    public AudioClip[] Lands;
    public AudioClip[] SkidLands;

    // Collisions & Obstacles
    public AudioClip[] Dodges;

    public AudioClip[] Grinds;

    public AudioClip[] BusHits;
    public AudioClip[] DefaultHits;
    public AudioClip[] SignHits;
    public AudioClip[] WoodHits;

    public AudioClip[] MaleMegaRamps;
    public AudioClip[] FemaleMegaRamps;

    public AudioClip MegaRamp;

    // Gliders
    public AudioClip GliderOpen;
    public AudioClip GliderClose;

    // Traps
    public AudioClip[] Springs;

	public AudioClip HelicopterRope;

    public AudioClip HelmetLost;
	
	// Buses
	public AudioClip[] BusMovings;
	public AudioClip[] BusStationarys;

    public AudioClip CarSkid;
	

    public AudioClip MagnetOn;
    public AudioClip MagnetOff;
    public AudioClip PowerupPickup;
    public AudioClip PickupLetter;
    public AudioClip DeathRocketStart;
    public AudioClip HelmetEquip;

    public AudioClip DeathRocketHitGround;

    public AudioClip CardFlip;
    public AudioClip SpellPoof;
    public AudioClip Whoosh;
    public AudioClip FlipPop;

    // Background
    public AudioClip MainMusic;
    public AudioClip AmbientNoise;

    /// <summary>
    /// Grind loop chosen by PlayGrind, kept so that ResetSounds and PlayRiding can later stop that
    /// same clip. It is null until the first grind.
    /// </summary>
    [HideInInspector]
    public AudioClip CurrentGrind;


    // Use this for initialization
    void Start()
    {
        // While a video is shown, all sound is paused through AudioManager; when the video is
        // dismissed, the sound is restored.
        AVAdMobVideoManager.Instance.OnVideoShown += MuteForVideo;
        AVAdMobVideoManager.Instance.OnVideoDismissed += ResumeFromVideo;
    }

    private void MuteForVideo()
    {
        AudioManager.Manager.PauseSoundForVideo();
    }

    private void ResumeFromVideo()
    {
        AudioManager.Manager.RestoreSound();
    }

    void Awake()
    {
        Instance = this;
    }


    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Stops every ride loop and the current grind, then clears the ride tracker. This matches what
    /// PlayRiding does for NONE or DeathRocket, so the next PlayRiding call starts from scratch.
    /// </summary>
    public void ResetSounds()
    {
        // Reset Riding too
        m_CurrentRideState = RideState.NONE;

        AudioManager.Manager.StopSound(Instance.RideFreewheel);
        AudioManager.Manager.StopSound(Instance.RideNormal);
        AudioManager.Manager.StopSound(Instance.RidePower);
        AudioManager.Manager.StopSound(Instance.Flying);
        AudioManager.Manager.StopSound(Instance.WoodRamp);
        AudioManager.Manager.StopSound(Instance.CurrentGrind);
    }



    //PLAY METHODS
    public static void PlayCoin(bool raisePitch)
    {
        if (raisePitch) {
            // Uses AudioManager's increasing-pitch playback; the other branch plays the same clip
            // at normal pitch.
            AudioManager.Manager.PlaySoundWithIncreasingPitch(Instance.MoneyChings[0]);
        } else {
            AudioManager.Manager.PlaySound(Instance.MoneyChings[0]);
        }
        Instance.timeSinceLastCoinIncrease = Time.time; //We play a ding ding sound effect for collecting coins fast
    }

    public static void PlayMagnetOn()
    {
        AudioManager.Manager.PlaySound(Instance.MagnetOn);
    }

    public static void PlayMagnetOff()
    {
        AudioManager.Manager.PlaySound(Instance.MagnetOff);
    }

    public static void PlayHelmetEquip()
    {
        AudioManager.Manager.PlaySound(Instance.HelmetEquip);
    }

    public static void PlayPowerupPickup()
    {
        AudioManager.Manager.PlaySound(Instance.PowerupPickup);
    }

    public static void PlayMysteryCardPickup()
    {
        AudioManager.Manager.PlaySound(Instance.SpellPoof);
    }

    public static void PlayCardFlip()
    {
        AudioManager.Manager.PlaySound(Instance.CardFlip);
    }

    public static void PlayCardWhoosh()
    {
        AudioManager.Manager.PlaySound(Instance.Whoosh);
    }

    public static void PlayCardFlipPop()
    {
        AudioManager.Manager.PlaySound(Instance.FlipPop);
    }

    public static void PlayPickupLetter()
    {
        AudioManager.Manager.PlaySound(Instance.PickupLetter);
    }

    public static void PlayDeathRocketStart()
    {
        AudioManager.Manager.PlaySound(Instance.DeathRocketStart);
    }

    public static void PlayGameOverTimer()
    {
        // Looped, so it keeps playing until StopGameOverTimer stops the same clip.
        AudioManager.Manager.PlaySoundLooping(Instance.GameOverTimer);
    }

    public static void StopGameOverTimer()
    {
        AudioManager.Manager.StopSound(Instance.GameOverTimer);
    }

    public static void PlayDeathRocketLand()
    {
        AudioManager.Manager.PlaySound(Instance.DeathRocketHitGround);
    }

    public static void PlayScoreTally()
    {
        AudioManager.Manager.PlaySound(Instance.ScoreTally);
    }

    public static void PlayScoreTallyEnd()
    {
        AudioManager.Manager.PlaySound(Instance.ScoreTallyEnd);
    }

    public static void StopScoreTally()
    {
        // Stops the same clip that PlayScoreTally started.
        AudioManager.Manager.StopSound(Instance.ScoreTally);
    }

    public static void PlayHighScore()
    {
        AudioManager.Manager.PlaySound(Instance.HighScore);
    }

    public static void PlayHighScoreSting()
    {
        AudioManager.Manager.PlaySound(Instance.HighScoreSting);
    }

    public static void PlayStar()
    {
        AudioManager.Manager.PlaySound(Instance.Star);
    }

    public static void PlayMenuForward()
    {
    }

    public static void PlayUIUnlock()
    {
        AudioManager.Manager.PlaySound(Instance.UIUnlock);
    }

    public static void PlayStandardUIClick()
    {
        AudioManager.Manager.PlaySound(Instance.StandardUIClick);
    }

    public static void PlayBackUIClick()
    {
        AudioManager.Manager.PlaySound(Instance.BackUIClick);
    }

    public static void PlayMissionForward()
    {
        // The guard means a missing instance or an unassigned clip plays nothing instead of
        // throwing.
        if (Instance != null && Instance.MenuForward != null) {
            AudioManager.Manager.PlaySound(Instance.MenuForward);
        }
    }

    public static void PlayMissionBack()
    {
        if (Instance != null && Instance.MenuBack != null) {
            AudioManager.Manager.PlaySound(Instance.MenuBack);
        }
    }

    public static void PlayMenuBack()
    {
    }

    public static void PlayShopUpgrade()
    {
        if (Instance != null && Instance.ShopUpgrade != null) {
            AudioManager.Manager.PlaySound(Instance.ShopUpgrade);
        }
    }

    public static void PlayFacebookPopupOpen()
    {
        if (Instance != null && Instance.FacebookOpen != null) {
            AudioManager.Manager.PlaySound(Instance.FacebookOpen);
        }
    }

    public static void PlayCountdown()
    {
        AudioManager.Manager.PlaySound(Instance.Countdown);
    }

    public static void PlayCountdownGo()
    {
        AudioManager.Manager.PlaySound(Instance.CountdownGo);
    }



    // Male death sound
    public static void PlayMaleDeath()
    {
        if (Instance != null) {
        }
    }

    // Female death sound
    public static void PlayFemaleDeath()
    {
        if (Instance != null) {
        }
    }


    // Main game music
    public static void PlayMainMusic()
    {
        // The clip is compared first so that repeated calls do not restart the track. After
        // PlayAmbientStreet swaps the clip, this call switches back and starts the music over.
        if (Camera.main.audio.clip != Instance.MainMusic) {
            Camera.main.audio.clip = Instance.MainMusic;
            Camera.main.audio.Play();
        }
    }

    // Main ambient sound
    public static void PlayAmbientStreet()
    {
        // Shares the camera's AudioSource with the music, so this replaces whatever music is
        // playing and always restarts from the beginning.
        Camera.main.audio.clip = Instance.AmbientNoise;
        Camera.main.audio.Play();
    }

    // Pause music
    public static void PauseMusic()
    {
        // Mute rather than Pause: the source keeps playing silently, so ResumeMusic picks up at
        // the current playback position, not where muting began.
        Camera.main.audio.mute = true;
    }

    // Resume music
    public static void ResumeMusic()
    {
        Camera.main.audio.mute = false;
    }


    // Set volume
    public static void SetVolume(float vol)
    {
        // While music is muted the volume is left unchanged, so unmuting keeps the earlier level.
        if (AudioManager.MusicMuted == false) {
            Camera.main.audio.volume = vol;
        }
    }

    public static void PlayJump()
    {
        // Picks a random jump clip; the same random-index pattern serves every array-based method
        // below.
        AudioManager.Manager.PlaySound(Instance.Jumps[UnityEngine.Random.Range(0, Instance.Jumps.Length)]);
    }

    public static void PlayMegaRampStart()
    {
        AudioManager.Manager.PlaySound(Instance.MaleMegaRamps[UnityEngine.Random.Range(0, Instance.MaleMegaRamps.Length)]);
    }

    public static void PlaySlide()
    {
        AudioManager.Manager.PlaySound(Instance.Slides[UnityEngine.Random.Range(0, Instance.Slides.Length)]);
    }

    public static void PlayLand(float timeInAir)
    {
        if (timeInAir >= TIME_BEFORE_SKID) {
            AudioManager.Manager.PlaySound(Instance.SkidLands[UnityEngine.Random.Range(0, Instance.SkidLands.Length)]);
        } else {
            AudioManager.Manager.PlaySound(Instance.Lands[UnityEngine.Random.Range(0, Instance.Lands.Length)]);
        }
    }

    //Play when you dodge obstacle
    public static void PlayDodge()
    {
        AudioManager.Manager.PlaySound(Instance.Dodges[UnityEngine.Random.Range(0, Instance.Dodges.Length)]);
    }

    public static void PlayHitBus()
    {
        AudioManager.Manager.PlaySound(Instance.BusHits[UnityEngine.Random.Range(0, Instance.BusHits.Length)]);
    }

    public static void PlayHitSign()
    {
        AudioManager.Manager.PlaySound(Instance.SignHits[UnityEngine.Random.Range(0, Instance.SignHits.Length)]);
    }

    public static void PlayHitDefault()
    {
        AudioManager.Manager.PlaySound(Instance.DefaultHits[UnityEngine.Random.Range(0, Instance.DefaultHits.Length)]);
    }

    // Hit wood sound
    public static void PlayHitWood()
    {
        AudioManager.Manager.PlaySound(Instance.WoodHits[UnityEngine.Random.Range(0, Instance.WoodHits.Length)]);
    }

    //Played when you collect a spring balloon
    public static void PlaySpring()
    {
        AudioManager.Manager.PlaySound(Instance.Springs[UnityEngine.Random.Range(0, Instance.Springs.Length)]);
    }

    //Play when you enter a mega ramp/hill
    public static void PlayMegaRamp()
    {
        AudioManager.Manager.PlaySound(Instance.MegaRamp);
    }

    public static void PlayGliderOpen()
    {
        AudioManager.Manager.PlaySound(Instance.GliderOpen);
    }

    public static void PlayGliderClose()
    {
        AudioManager.Manager.PlaySound(Instance.GliderClose);
    }

    //Play when you grind a rail
    public static void PlayGrind()
    {
        // A new random clip is stored before looping, replacing the previous reference. PlayRiding
        // stops the old clip first, so it is not left looping with no reference to stop it.
        Instance.CurrentGrind = Instance.Grinds[UnityEngine.Random.Range(0, Instance.Grinds.Length)];
        AudioManager.Manager.PlaySoundLooping(Instance.CurrentGrind);
    }

    //Play when the player is forced to jump left due to an oncoming car
    public static void PlayCarSkid()
    {
        AudioManager.Manager.PlaySound(Instance.CarSkid);
    }

    // Play helicopter rope
    public static void PlayHelicopterRope()
    {
        AudioManager.Manager.PlaySound(Instance.HelicopterRope);
    }

    // Play helmet lost
    public static void PlayHelmetLost()
    {
        AudioManager.Manager.PlaySound(Instance.HelmetLost);
    }


    /// <summary>
    /// Maps an obstacle's hit type to a random clip from the matching group. An enum value not
    /// listed here plays nothing.
    /// </summary>
    public static void PlayObstacleHit(AGObstacleDefinition.HitSound hitSound)
    {
        switch (hitSound) {
            case AGObstacleDefinition.HitSound.HIT_BUS:
                AudioManager.Manager.PlaySound(Instance.BusHits[UnityEngine.Random.Range(0, Instance.BusHits.Length)]);
                break;
            case AGObstacleDefinition.HitSound.HIT_SIGN:
                AudioManager.Manager.PlaySound(Instance.SignHits[UnityEngine.Random.Range(0, Instance.SignHits.Length)]);
                break;
            case AGObstacleDefinition.HitSound.HIT_WOOD:
                AudioManager.Manager.PlaySound(Instance.WoodHits[UnityEngine.Random.Range(0, Instance.WoodHits.Length)]);
                break;
            case AGObstacleDefinition.HitSound.DEFAULT:
                AudioManager.Manager.PlaySound(Instance.DefaultHits[UnityEngine.Random.Range(0, Instance.DefaultHits.Length)]);
                break;
        }
    }


    /// <summary>
    /// Returns a random clip for the obstacle's idle type. DEFAULT and any unlisted value return
    /// null, so callers must handle null.
    /// </summary>
    public static AudioClip GetIdleSound(AGObstacleDefinition.IdleSound idleType)
    {
        switch (idleType) {
            case AGObstacleDefinition.IdleSound.DEFAULT:
                return null;
            case AGObstacleDefinition.IdleSound.BUS_MOVING:
                return Instance.BusMovings[UnityEngine.Random.Range(0, Instance.BusMovings.Length)];
            case AGObstacleDefinition.IdleSound.BUS_STATIONARY:
                return Instance.BusStationarys[UnityEngine.Random.Range(0, Instance.BusStationarys.Length)];
        }

        return null;
    }



    /// <summary>
    /// Meant to be called repeatedly with the player's current state. Each branch acts only when
    /// the derived ride state differs from m_CurrentRideState, and it starts at most one loop while
    /// stopping the others.
    /// </summary>
    public static void PlayRiding(bool onGround, PlayerState state)
    {
        // No player state, or a death rocket, silences every ride loop and resets the tracker, so
        // whatever state follows triggers its own transition.
        if (state == PlayerState.NONE || state == PlayerState.DeathRocket) {
            Instance.m_CurrentRideState = RideState.NONE;

            AudioManager.Manager.StopSound(Instance.RideFreewheel);
            AudioManager.Manager.StopSound(Instance.RideNormal);
            AudioManager.Manager.StopSound(Instance.RidePower);
            AudioManager.Manager.StopSound(Instance.Flying);
            AudioManager.Manager.StopSound(Instance.WoodRamp);
            AudioManager.Manager.StopSound(Instance.CurrentGrind);
            return;
        }

        if (onGround) {
            // Mega-ramp audio starts either in the MegaRamp state, or when the next cell is a mega
            // ramp and GameData.PlayerTimer is above 0.3. For example, with a timer of 0.2 and a
            // mega ramp ahead, the call falls through to the hill, grind or normal branch.
            if (state == PlayerState.MegaRamp || (GameData.PlayerCurrentCell.GetNextCell().CellType == enCellType.Mega_Ramp && GameData.PlayerTimer > 0.3f)) {
                if (Instance.m_CurrentRideState != RideState.MEGA_RAMP) {
                    Instance.m_CurrentRideState = RideState.MEGA_RAMP;

                    // WoodRamp is the only loop this branch starts; the calls after it stop the
                    // other loops.
                    AudioManager.Manager.PlaySoundLooping(Instance.WoodRamp);
                    AudioManager.Manager.StopSound(Instance.RideFreewheel);
                    AudioManager.Manager.StopSound(Instance.RideNormal);
                    AudioManager.Manager.StopSound(Instance.Flying);
                    AudioManager.Manager.StopSound(Instance.CurrentGrind);
                }


            } else if (state == PlayerState.OnHill) {
                // Entering the hill stops the loops listed and starts none.
                if (Instance.m_CurrentRideState != RideState.MEGA_HILL) {
                    Instance.m_CurrentRideState = RideState.MEGA_HILL;
                    AudioManager.Manager.StopSound(Instance.RideFreewheel);
                    AudioManager.Manager.StopSound(Instance.RideNormal);
                    AudioManager.Manager.StopSound(Instance.Flying);
                    AudioManager.Manager.StopSound(Instance.WoodRamp);
                    AudioManager.Manager.StopSound(Instance.CurrentGrind);
                }


            } else if (state == PlayerState.Grinding) {
                if (Instance.m_CurrentRideState != RideState.GRINDING) {
                    Instance.m_CurrentRideState = RideState.GRINDING;
                    // Order matters: the previous grind clip is stopped before PlayGrind
                    // overwrites CurrentGrind. Otherwise the old loop would keep playing with no
                    // reference left to stop it.
                    AudioManager.Manager.StopSound(Instance.CurrentGrind);
                    PlayGrind();
                    AudioManager.Manager.StopSound(Instance.RideFreewheel);
                    AudioManager.Manager.StopSound(Instance.RideNormal);
                    AudioManager.Manager.StopSound(Instance.Flying);
                    AudioManager.Manager.StopSound(Instance.WoodRamp);
                    AudioManager.Manager.StopSound(Instance.RidePower);
                }

            } else {
                // Any other ground state counts as NORMAL; this branch stops the loops listed and
                // starts none.
                if (Instance.m_CurrentRideState != RideState.NORMAL) {
                    Instance.m_CurrentRideState = RideState.NORMAL;

                    AudioManager.Manager.StopSound(Instance.RideFreewheel);
                    AudioManager.Manager.StopSound(Instance.RidePower);
                    AudioManager.Manager.StopSound(Instance.Flying);
                    AudioManager.Manager.StopSound(Instance.WoodRamp);
                    AudioManager.Manager.StopSound(Instance.CurrentGrind);
                }
            }
        } else if (state == PlayerState.Flying) {
            // Airborne in the Flying state starts the Flying loop once and stops the ground, ramp
            // and grind loops.
            if (Instance.m_CurrentRideState != RideState.FLYING) {
                Instance.m_CurrentRideState = RideState.FLYING;
                AudioManager.Manager.PlaySoundLooping(Instance.Flying);
                AudioManager.Manager.StopSound(Instance.RidePower);
                AudioManager.Manager.StopSound(Instance.RideNormal);
                AudioManager.Manager.StopSound(Instance.RideFreewheel);
                AudioManager.Manager.StopSound(Instance.WoodRamp);
                AudioManager.Manager.StopSound(Instance.CurrentGrind);
            }

        } else {
            // Any other airborne state counts as INAIR; this branch stops the loops listed and
            // starts none.
            if (Instance.m_CurrentRideState != RideState.INAIR) {
                Instance.m_CurrentRideState = RideState.INAIR;

                AudioManager.Manager.StopSound(Instance.RideNormal);
                AudioManager.Manager.StopSound(Instance.RidePower);
                AudioManager.Manager.StopSound(Instance.Flying);
                AudioManager.Manager.StopSound(Instance.WoodRamp);
                AudioManager.Manager.StopSound(Instance.CurrentGrind);
            }
        }
    }
}
