using System.Collections.Generic;
using UnityEngine;

// Plays the sound effects, each clip on an audio source of its own; made on first use and kept across scenes.
public class AudioManager : MonoBehaviour
{
    private const float PITCH_STEP = 0.05f;
    private const float MAX_PITCH = 1.5f;
    private const float PITCH_RESET_TIME = 0.8f;

    // Set by the options menu, from the kept options when the game starts.
    public static bool SFXMuted;
    public static bool MusicMuted;

    private static AudioManager m_Manager;

    private readonly Dictionary<AudioClip, AudioSource> m_Sources = new Dictionary<AudioClip, AudioSource>();
    private readonly List<AudioSource> m_Halted = new List<AudioSource>();
    private float m_Pitch = 1f;
    private float m_LastPitchTime = float.MinValue;

    public static AudioManager Manager
    {
        get
        {
            if (m_Manager == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                m_Manager = go.AddComponent<AudioManager>();
            }
            return m_Manager;
        }
    }

    public void PlaySound(AudioClip clip)
    {
        Play(clip, false, 1f);
    }

    public void PlaySoundLooping(AudioClip clip)
    {
        Play(clip, true, 1f);
    }

    // Each sound soon after the last one plays a little higher (coins picked up in a row).
    public void PlaySoundWithIncreasingPitch(AudioClip clip)
    {
        m_Pitch = Time.time - m_LastPitchTime < PITCH_RESET_TIME ? Mathf.Min(m_Pitch + PITCH_STEP, MAX_PITCH) : 1f;
        m_LastPitchTime = Time.time;
        Play(clip, false, m_Pitch);
    }

    public void StopSound(AudioClip clip)
    {
        AudioSource source;
        if (clip != null && m_Sources.TryGetValue(clip, out source))
        {
            source.Stop();
        }
    }

    // Halts every sound; the looping ones come back with ResumeAll.
    public void StopAll()
    {
        Halt(true);
    }

    public void ResumeAll()
    {
        Resume();
    }

    public void PauseSoundForVideo()
    {
        Halt(false);
    }

    public void RestoreSound()
    {
        Resume();
    }

    private void Play(AudioClip clip, bool loop, float pitch)
    {
        if (SFXMuted || clip == null)
        {
            return;
        }
        AudioSource source;
        if (!m_Sources.TryGetValue(clip, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            m_Sources[clip] = source;
        }
        source.loop = loop;
        source.pitch = pitch;
        source.Play();
    }

    private void Halt(bool loopingOnly)
    {
        m_Halted.Clear();
        foreach (AudioSource source in m_Sources.Values)
        {
            if (source.isPlaying && (source.loop || !loopingOnly))
            {
                m_Halted.Add(source);
            }
            source.Stop();
        }
    }

    private void Resume()
    {
        foreach (AudioSource source in m_Halted)
        {
            source.Play();
        }
        m_Halted.Clear();
    }
}
