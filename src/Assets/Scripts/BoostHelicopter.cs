/*
 * Runs a timed helicopter boost around the player, driven by an external per-frame OnUpdate that
 * passes the player state by reference. Start spawns one parked helicopter, and OnStart resets
 * every flag for reuse. OnUpdate picks a phase from its flags: waiting (FlyIn runs), arriving,
 * following, then stopping once HelicopterStop raises stopHelicopter. In the stopping phase
 * StopHeliTiles ends boost tile spawning. Each coroutine counts only unpaused time and quits if
 * the game leaves Playing or Pause.
 */
using UnityEngine;
using System.Collections;

public class BoostHelicopter : MonoBehaviour {

    public GameObject HelicopterPrefab;
    private Animation helicopterAnim;
    private GameObject Helicopter;
    private Vector3 HelicopterOffset;
    private Transform HelicopterTransform;
    private bool canStartHelicopter = false;
    private bool startedCoroutine = false;

    private Vector3 distanceBack = new Vector3(0, 5, -10);
    private Vector3 endPoint = new Vector3(0, 4, 20);

    private void Start()
    {
        // Parking at y = 1000 keeps the single instance out of view until the boost places it;
        // OnStart moves it back there.
        Helicopter = (GameObject)Instantiate(HelicopterPrefab, Vector3.up * 1000, Quaternion.identity);
        helicopterAnim = Helicopter.GetComponentInChildren<Animation>();
        heliSound = Helicopter.GetComponent<AudioSource>();
        HelicopterOffset = Vector3.zero;
        HelicopterTransform = Helicopter.transform;
        stopHelicopter = false;
        stopped = false;
    }

    public void OnStart()
    {
        startedCoroutine = false;
        canStartHelicopter = false;
        started = false;
        stopHelicopter = false;
        startedAnim = false;
        stopped = false;
        HelicopterOffset = Vector3.zero;
        Helicopter.transform.position = Vector3.up * 1000;
    }

    private bool started = false;
    private bool startedAnim = false;

    private bool stopHelicopter = false;
    private bool stopped = false;

    /// <summary>
    /// Runs 1.5 unpaused seconds after the stop, then turns off boost tile spawning and clears
    /// uninitialised tiles; leaving Playing and Pause abandons both.
    /// </summary>
    private IEnumerator StopHeliTiles()
    {
        float timeToWait = 1.5f;
        float t = 0;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        GameData.SpawnBoostTiles = false;
        csGranRun.Instance.ClearUninitilized();
    }

    private IEnumerator FlyIn()
    {
        float timeToWait = 1.5f;
        float t = 0;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        canStartHelicopter = true;
    }

    private IEnumerator HelicopterStop()
    {
        float timeToWait = 7.0f;
        float t = 0;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        if (PlayerData.CompletedTutorial)
        {
            csGranRun.Instance.ClearUninitilized();
        }

        // t is not reset, so this loop only runs until 10 seconds in total: 7 seconds, the
        // optional clear, then 3 more before the stop flag is raised.
        timeToWait = 10f;

        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        GameData.HelicopterMod = 1;
        stopHelicopter = true;
    }

    private AudioSource heliSound = null;

    public void OnUpdate(Vector3 playerPos, float dt, ref PlayerState playerState, PlayerAnimation playerAnim)
    {

        if (heliSound != null)
        {
            if (AudioManager.SFXMuted)
            {
                heliSound.enabled = false;
            }
            else
            {
                heliSound.enabled = true;
            }
        }

        // Later phases are tested first, so once a later flag is set it overrides the earlier
        // ones.
        if (stopHelicopter)
        {
            // stopped limits the player hand-off and StopHeliTiles to the first stop frame;
            // afterwards the helicopter just flies ahead, scaled by run speed.
            if (!stopped)
            {
                playerState = PlayerState.Running;
                playerAnim.StopHelicopter();
                StartCoroutine(StopHeliTiles());
            }
            stopped = true;
            HelicopterTransform.position = new Vector3(HelicopterTransform.position.x, HelicopterTransform.position.y, HelicopterTransform.position.z + 100f * dt * GameData.PlayerRunSpeed);
        }
        else if (started)
        {
            // Idle starts only when neither clip is playing, so the Chopper clip started on
            // arrival is not cut short.
            if (!helicopterAnim.IsPlaying("Chopper_Idle") && !helicopterAnim.IsPlaying("Chopper"))
            {
                helicopterAnim.Play("Chopper_Idle");
            }
            // Position uses the offset from before this frame's Lerp. At dt 0.016 the factor is
            // 0.096, so z first moves from -10 by 0.096 × 30 = 2.88 to -7.12.
            HelicopterTransform.position = playerPos + HelicopterOffset;
            HelicopterOffset = Vector3.Lerp(HelicopterOffset, endPoint, dt * 6);
            if (!startedAnim)
            {
                startedAnim = true;
                playerState = PlayerState.BoostHelicopterStart;
                GameAudioController.PlayHelicopterRope();
            }
        }
        else if (canStartHelicopter)
        { 
            // The helicopter enters behind and above the player and then eases to endPoint ahead;
            // Rewind restarts the clip from its start.
            HelicopterOffset = distanceBack;
            started = true;
            helicopterAnim.Rewind("Chopper");
            helicopterAnim.Play("Chopper");

            StartCoroutine(HelicopterStop());

            if (!startedAnim)
            {
                startedAnim = true;
                playerState = PlayerState.BoostHelicopterStart;
                GameAudioController.PlayHelicopterRope();
            }
        }
        else
        {
            // startedCoroutine keeps FlyIn from being started again on each waiting frame.
            if (!startedCoroutine)
            {
                startedCoroutine = true;
                StartCoroutine(FlyIn());
            }
        }
    }

}
