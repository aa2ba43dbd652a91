/*
 * Chooses level segments, which are named groups of tile definitions, and queues their tiles for
 * spawning. SortSegments fills eight speed buckets per category from the spawnSpeeds thresholds.
 * AddSegments builds the buckets on first use, maps GameData.PlayerSpawnSpeed to a bucket, then
 * makes one pick per requested segment. Picks follow a fixed priority: flight, boost, timed glide
 * transitions, timed theme transitions, then the current sub-theme. Update advances the glide and
 * transition timers while the game is playing and unpaused, and ResetData restarts them. Each tile
 * of a chosen segment is stamped with the segment's spawn window and name and appended to
 * GameData.TileSpawnList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AGSegmentManager
{
    /// <summary>
    /// Named group of tiles with a spawn-speed window. CanUseSegment blocks reuse while the lock
    /// coroutine is waiting.
    /// </summary>
    public class AGSegment
    {
        public string Name;
        public AVTile[] Definitions;

        /// <summary>
        /// Seconds the segment stays locked after it is chosen; 0 or less means it is never locked.
        /// </summary>
        public float TimeUntilNextAllowed = 0;
        public bool CanUseSegment = true;

        /// <summary>
        /// Both limits are compared with the spawnSpeeds thresholds in SortSegments. A
        /// MaxSpawnDistance of 0 means there is no upper limit.
        /// </summary>
        public float MinSpawnDistance;
        public float MaxSpawnDistance = 10f;

        /// <summary>
        /// Runs on whichever MonoBehaviour starts it; WaitForSeconds counts scaled game time.
        /// </summary>
        public IEnumerator LockSegmentForTime(float t)
        {
            this.CanUseSegment = false;
            yield return new WaitForSeconds(t);
            this.CanUseSegment = true;
        }
    }

    /// <summary>
    /// Per-speed buckets: element i holds every segment allowed at spawnSpeeds[i]. SortSegments
    /// fills them, and one segment can sit in several buckets.
    /// </summary>
    public static List<AGSegment>[] SortedCitySegments;
    public static List<AGSegment>[] SortedParkSegments;
    public static List<AGSegment>[] SortedBoostSegments;
    public static List<AGSegment>[] SortedGliderSegments;
    public static List<AGSegment>[] SortedGliderSegments2;
    public static List<AGSegment>[] SortedFromParkTransitionSegments;
    public static List<AGSegment>[] SortedFromCityTransitionSegments;
    public static List<AGSegment>[] SortedMegaRampSegments;
    public static List<AGSegment>[] SortedTutorialSegments;

    /// <summary>
    /// Source arrays read by SortSegments. They must be assigned before the first AddSegments call.
    /// </summary>
    public static AGSegment[] CitySegments;
    public static AGSegment[] ParkSegments;
    public static AGSegment[] BoostSegments;
    public static AGSegment[] GliderSegments;
    public static AGSegment[] GliderSegments2;
    public static AGSegment[] FromParkTransitionSegments;
    public static AGSegment[] FromCityTransitionSegments;
    public static AGSegment[] MegaRampSegments;
    public static AGSegment[] TutorialSegments;

    /// <summary>
    /// Eight ascending thresholds; their indices are the bucket indices.
    /// </summary>
    private static float[] spawnSpeeds = new float[] { 0.45f, 0.5f, 0.55f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f };

    private static bool spawnGlideTiles = false;
    private static bool spawnBoostTiles = false;

    /// <summary>
    /// Set when the glide timer forces a transition out of the park. While it stays set in the
    /// park, the glide branch is skipped. Once out of the park, that branch picks a mega ramp and
    /// clears the flag.
    /// </summary>
    private static bool transitionedFromPark = false;

    /// <summary>
    /// The first glide interval is random in [1, 120] seconds; later ones are random in [60, 180].
    /// </summary>
    private const float StartMinGlideTime = 1f;
    private const float StartMaxGlideTime = 120f;
    private const float MinGlideTime = 60f;
    private const float MaxGlideTime = 180f;

    /// <summary>
    /// Seconds between theme transitions in the transition branch of AddSegments.
    /// </summary>
    private const float TimeBetweenTransitions = 30f;

    private static float timeSinceGlider = 0f;
    private static float timeSinceTransition = 0f;
    /// <summary>
    /// Replaced by a random interval in ResetData and in the first AddSegments.
    /// </summary>
    private static float TimeBetweenGlides = StartMaxGlideTime;

    /// <summary>
    /// Once true, SortSegments is not run again, so later changes to the source arrays are not
    /// re-bucketed.
    /// </summary>
    public static bool HasSortedLists = false;

    /// <summary>
    /// A segment joins bucket i when MinSpawnDistance &lt;= spawnSpeeds[i] and MaxSpawnDistance is
    /// 0 or &gt;= spawnSpeeds[i]. Example: Min 0.5 and Max 0.65 give buckets 1 to 4 (0.5, 0.55,
    /// 0.6, 0.65). With the default Max of 10 it would join buckets 1 to 7. Every category below
    /// uses this same filter.
    /// </summary>
    private static void SortSegments()
    {
        SortedCitySegments = new List<AGSegment>[spawnSpeeds.Length];
        SortedParkSegments = new List<AGSegment>[spawnSpeeds.Length];
        SortedBoostSegments = new List<AGSegment>[spawnSpeeds.Length];
        SortedGliderSegments = new List<AGSegment>[spawnSpeeds.Length];
        SortedGliderSegments2 = new List<AGSegment>[spawnSpeeds.Length];
        SortedFromParkTransitionSegments = new List<AGSegment>[spawnSpeeds.Length];
        SortedFromCityTransitionSegments = new List<AGSegment>[spawnSpeeds.Length];
        SortedMegaRampSegments = new List<AGSegment>[spawnSpeeds.Length];
        SortedTutorialSegments = new List<AGSegment>[spawnSpeeds.Length];

        for (int i = 0; i < SortedCitySegments.Length; ++i)
        {
            SortedCitySegments[i] = new List<AGSegment>();
            for (int j = 0; j < CitySegments.Length; ++j)
            {
                if (CitySegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (CitySegments[j].MaxSpawnDistance == 0f || CitySegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedCitySegments[i].Add(CitySegments[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedParkSegments.Length; ++i)
        {
            SortedParkSegments[i] = new List<AGSegment>();
            for (int j = 0; j < ParkSegments.Length; ++j)
            {
                if (ParkSegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (ParkSegments[j].MaxSpawnDistance == 0f || ParkSegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedParkSegments[i].Add(ParkSegments[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedBoostSegments.Length; ++i)
        {
            SortedBoostSegments[i] = new List<AGSegment>();
            for (int j = 0; j < BoostSegments.Length; ++j)
            {
                if (BoostSegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (BoostSegments[j].MaxSpawnDistance == 0f || BoostSegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedBoostSegments[i].Add(BoostSegments[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedGliderSegments.Length; ++i)
        {
            SortedGliderSegments[i] = new List<AGSegment>();
            for (int j = 0; j < GliderSegments.Length; ++j)
            {
                if (GliderSegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (GliderSegments[j].MaxSpawnDistance == 0f || GliderSegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedGliderSegments[i].Add(GliderSegments[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedGliderSegments2.Length; ++i)
        {
            SortedGliderSegments2[i] = new List<AGSegment>();
            for (int j = 0; j < GliderSegments2.Length; ++j)
            {
                if (GliderSegments2[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (GliderSegments2[j].MaxSpawnDistance == 0f || GliderSegments2[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedGliderSegments2[i].Add(GliderSegments2[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedFromParkTransitionSegments.Length; ++i)
        {
            SortedFromParkTransitionSegments[i] = new List<AGSegment>();
            for (int j = 0; j < FromParkTransitionSegments.Length; ++j)
            {
                if (FromParkTransitionSegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (FromParkTransitionSegments[j].MaxSpawnDistance == 0f || FromParkTransitionSegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedFromParkTransitionSegments[i].Add(FromParkTransitionSegments[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedFromCityTransitionSegments.Length; ++i)
        {
            SortedFromCityTransitionSegments[i] = new List<AGSegment>();
            for (int j = 0; j < FromCityTransitionSegments.Length; ++j)
            {
                if (FromCityTransitionSegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (FromCityTransitionSegments[j].MaxSpawnDistance == 0f || FromCityTransitionSegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedFromCityTransitionSegments[i].Add(FromCityTransitionSegments[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedMegaRampSegments.Length; ++i)
        {
            SortedMegaRampSegments[i] = new List<AGSegment>();
            for (int j = 0; j < MegaRampSegments.Length; ++j)
            {
                if (MegaRampSegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (MegaRampSegments[j].MaxSpawnDistance == 0f || MegaRampSegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedMegaRampSegments[i].Add(MegaRampSegments[j]);
                    }
                }
            }
        }
        for (int i = 0; i < SortedTutorialSegments.Length; ++i)
        {
            SortedTutorialSegments[i] = new List<AGSegment>();
            for (int j = 0; j < TutorialSegments.Length; ++j)
            {
                if (TutorialSegments[j].MinSpawnDistance <= spawnSpeeds[i])
                {
                    if (TutorialSegments[j].MaxSpawnDistance == 0f || TutorialSegments[j].MaxSpawnDistance >= spawnSpeeds[i])
                    {
                        SortedTutorialSegments[i].Add(TutorialSegments[j]);
                    }
                }
            }
        }

        HasSortedLists = true;
    }

    /// <summary>
    /// The glider timer pauses while the player is flying or while CanUpdateGlider is false;
    /// choosing a mega ramp clears that flag and ResetData sets it. The transition timer only needs
    /// the game to be playing and unpaused.
    /// </summary>
    public static void Update()
    {
        if (GameData.GameState == GameState.Playing)
        {
            if (!GameData.IsPaused)
            {
                if (GameData.CanUpdateGlider && csGranRun.Instance.m_GamePlayer.currentPlayerState != PlayerState.Flying)
                {
                    timeSinceGlider += Time.deltaTime;
                }
                timeSinceTransition += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Starts a fresh first glide interval and zeroes both timers; transitionedFromPark is left as
    /// it is.
    /// </summary>
    public static void ResetData()
    {
        TimeBetweenGlides = UnityEngine.Random.Range(StartMinGlideTime, StartMaxGlideTime);
        timeSinceGlider = 0f;
        timeSinceTransition = 0f;

        GameData.CanUpdateGlider = true;
    }

    /// <summary>
    /// numSegments counts pick attempts. An attempt that finds no segment, or a locked one, still
    /// uses up one count, so fewer segments may be queued.
    /// </summary>
    public static void AddSegments(int numSegments)
    {

        if (!HasSortedLists)
        {
            TimeBetweenGlides = UnityEngine.Random.Range(StartMinGlideTime, StartMaxGlideTime);
            SortSegments();
        }

        int speedIndex = 0;

        // Walks down from the top and keeps the lowest index whose threshold is >=
        // PlayerSpawnSpeed. Example: 0.52 gives index 2 (0.55). A speed above 0.8 matches nothing,
        // so the index stays 0.
        for (int i = spawnSpeeds.Length - 1; i >= 0; --i)
        {
            if (GameData.PlayerSpawnSpeed <= spawnSpeeds[i])
            {
                speedIndex = i;
            }
        }

        while (numSegments > 0)
        {
            AGSegment segment = null;
            // Flight and boost flags come before every timed or theme choice. The integer
            // Random.Range excludes its upper bound, so every list entry can be picked.
            if (GameData.SpawnFlightTiles &&
                SortedGliderSegments[speedIndex].Count > 0)
            {
                segment = SortedGliderSegments[speedIndex][UnityEngine.Random.Range(0, SortedGliderSegments[speedIndex].Count)];
            }
            else if (GameData.SpawnFlightTiles2 &&
                SortedGliderSegments2[speedIndex].Count > 0)
            {
                segment = SortedGliderSegments2[speedIndex][UnityEngine.Random.Range(0, SortedGliderSegments2[speedIndex].Count)];
            }
            else if (GameData.SpawnBoostTiles &&
                SortedBoostSegments[speedIndex].Count > 0)
            {
                segment = SortedBoostSegments[speedIndex][UnityEngine.Random.Range(0, SortedBoostSegments[speedIndex].Count)];
            }
            else if (timeSinceGlider >= TimeBetweenGlides &&
                SortedFromParkTransitionSegments[speedIndex].Count > 0 &&
                (GameData.CurrentSubTheme != enCellSubTheme.Park || !transitionedFromPark))
            {
                // When the glide time is up: in the park, a transition out of the park is chosen
                // first. Outside the park, a mega ramp is chosen, both timers restart, the glider
                // timer stops, and the next interval is drawn from 60 to 180 seconds.
                if (GameData.CurrentSubTheme == enCellSubTheme.Park && !transitionedFromPark)
                {
                    transitionedFromPark = true;
                    timeSinceTransition = 0f;

                    segment = SortedFromParkTransitionSegments[speedIndex][UnityEngine.Random.Range(0, SortedFromParkTransitionSegments[speedIndex].Count)];
                }
                else if (GameData.CurrentSubTheme != enCellSubTheme.Park)
                {
                    transitionedFromPark = false;
                    timeSinceTransition = 0f;
                    timeSinceGlider = 0f;

                    GameData.CanUpdateGlider = false;

                    TimeBetweenGlides = UnityEngine.Random.Range(MinGlideTime, MaxGlideTime);
                    // Falls back to bucket 0 when the current speed has no mega ramp; bucket 0
                    // must then hold at least one.
                    int rampIndex = SortedMegaRampSegments[speedIndex].Count > 0 ? speedIndex : 0;
                    segment = SortedMegaRampSegments[rampIndex][UnityEngine.Random.Range(0, SortedMegaRampSegments[rampIndex].Count)];
                }
            }
            else if (timeSinceTransition >= TimeBetweenTransitions &&
                SortedFromParkTransitionSegments[speedIndex].Count > 0 && SortedFromCityTransitionSegments[speedIndex].Count > 0)
            {
                // Needs transitions in both directions at this speed. The direction comes from the
                // current sub-theme, and the timer restarts even if the segment turns out to be
                // locked.
                timeSinceTransition = 0f;
                if (GameData.CurrentSubTheme == enCellSubTheme.Park)
                {
                    segment = SortedFromParkTransitionSegments[speedIndex][UnityEngine.Random.Range(0, SortedFromParkTransitionSegments[speedIndex].Count)];
                }
                else if (GameData.CurrentSubTheme != enCellSubTheme.Park)
                {
                    segment = SortedFromCityTransitionSegments[speedIndex][UnityEngine.Random.Range(0, SortedFromCityTransitionSegments[speedIndex].Count)];
                }
            }
            else if (GameData.CurrentSubTheme == enCellSubTheme.City || GameData.CurrentSubTheme == default(enCellSubTheme))
            {
                // default(enCellSubTheme) is the enum's zero value, so an unset sub-theme is
                // treated like City. An empty bucket falls back to bucket 0.
                int cityIndex = SortedCitySegments[speedIndex].Count > 0 ? speedIndex : 0;
                segment = SortedCitySegments[cityIndex][UnityEngine.Random.Range(0, SortedCitySegments[cityIndex].Count)];
            }
            else if (GameData.CurrentSubTheme == enCellSubTheme.Park)
            {
                int parkIndex = SortedParkSegments[speedIndex].Count > 0 ? speedIndex : 0;
                segment = SortedParkSegments[parkIndex][UnityEngine.Random.Range(0, SortedParkSegments[parkIndex].Count)];
            }
            else if (GameData.CurrentSubTheme == enCellSubTheme.Tutorial)
            {
                int tutorialIndex = SortedTutorialSegments[speedIndex].Count > 0 ? speedIndex : 0;
                // With no tutorial segments, the sub-theme switches to City; this attempt queues
                // nothing but still counts.
                if (SortedTutorialSegments[tutorialIndex].Count > 0)
                {
                    segment = SortedTutorialSegments[tutorialIndex][UnityEngine.Random.Range(0, SortedTutorialSegments[tutorialIndex].Count)];
                }
                else
                {
                    GameData.CurrentSubTheme = enCellSubTheme.City;
                }
            }

            // A null or locked segment is skipped without a retry.
            if (segment != null && segment.CanUseSegment)
            {
                for (int i = 0; i < segment.Definitions.Length; ++i)
                {
                    // Each tile is stamped with the segment's spawn window and name before it is
                    // queued.
                    segment.Definitions[i].MinSpawn = segment.MinSpawnDistance;
                    segment.Definitions[i].MaxSpawn = segment.MaxSpawnDistance;
                    segment.Definitions[i].Segment = segment.Name;
                    GameData.TileSpawnList.Add(segment.Definitions[i]);
                }


                if (segment.TimeUntilNextAllowed > 0f)
                {
                    // Runs the lock on NMenuManager.Manager, so the segment stays unusable for
                    // TimeUntilNextAllowed seconds of scaled time.
                    NMenuManager.Manager.StartCoroutine(segment.LockSegmentForTime(segment.TimeUntilNextAllowed));
                }
            }

            --numSegments;
        }
    }
}
