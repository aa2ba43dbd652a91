// Stand-in for Unity's built-in components and render state (UnityEngine: Renderer, Camera, legacy Animation, AudioSource, ParticleSystem, GL, Gizmos...): plain objects that keep what is set on them; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        /// <summary>
        /// Returns the same object as material; in Unity, reading material gives this renderer its
        /// own copy, so the two can differ.
        /// </summary>
        public Material sharedMaterial { get { return material; } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class GUITexture : Behaviour { }

    public class AudioLowPassFilter : Behaviour { }

    public class Camera : Behaviour
    {
        public bool isOrthoGraphic;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        // The enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in PlayerLoop.Cameras)
                    if (c.gameObject.tag == "MainCamera" && c.enabled && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        /// <summary>
        /// Divides by the whole screen, which matches Unity only for a camera whose viewport rect
        /// covers the screen.
        /// </summary>
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
    }

    // Legacy animation: any clip name plays for a fixed short length (divided by its speed), then stops; Loop and PingPong go on.
    public class Animation : Behaviour
    {
        public const float ClipLength = 0.5f;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        readonly List<string> m_Queue = new List<string>();
        AnimationState m_Current;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state)) m_States[name] = state = new AnimationState(name);
                return state;
            }
        }

        void Refresh()
        {
            while (m_Current != null && m_Current.Finished)
            {
                float over = m_Current.time - m_Current.length;
                m_Current.m_Playing = false;
                m_Current = null;
                if (m_Queue.Count == 0) break;
                m_Current = this[m_Queue[0]];
                m_Queue.RemoveAt(0);
                m_Current.Start();
                m_Current.time = over;
            }
        }

        public bool isPlaying { get { Refresh(); return m_Current != null; } }
        public bool IsPlaying(string name) { Refresh(); return m_Current != null && m_Current.name == name; }

        public bool Play() { return m_Current != null || Play(ClipName); }
        public bool Play(string name)
        {
            Refresh();
            m_Queue.Clear();
            AnimationState state = this[name];
            if (m_Current == state) return true;
            if (m_Current != null) m_Current.m_Playing = false;
            m_Current = state;
            state.Start();
            return true;
        }
        /// <summary>
        /// Switches at once with no blend, where Unity fades between the clips over time.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public AnimationState PlayQueued(string name)
        {
            Refresh();
            if (m_Current == null) Play(name); else m_Queue.Add(name);
            return this[name];
        }
        public void Stop()
        {
            if (m_Current != null) m_Current.m_Playing = false;
            m_Current = null;
            m_Queue.Clear();
        }
        public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0f; }
        public void Rewind(string name) { this[name].time = 0f; }
        string ClipName { get { return name; } }
    }

    public class AnimationState
    {
        readonly string m_Name;
        float m_Speed = 1f, m_StartTime, m_TimeAtStart;
        internal bool m_Playing;
        public WrapMode wrapMode = WrapMode.Default;

        internal AnimationState(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
        public float length { get { return Animation.ClipLength; } }
        public float speed
        {
            get { return m_Speed; }
            set { float t = time; m_Speed = value; time = t; }
        }
        public float time
        {
            get { return m_Playing ? m_TimeAtStart + (Time.time - m_StartTime) * m_Speed : m_TimeAtStart; }
            set { m_TimeAtStart = value; m_StartTime = Time.time; }
        }
        internal bool Finished { get { return wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && time >= length; } }
        internal void Start() { m_Playing = true; time = 0f; }
    }

    public class AudioSource : Behaviour
    {
        public const float ClipLength = 1f;
        bool m_Playing;
        float m_StartTime;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute;

        public void Play() { m_Playing = true; m_StartTime = Time.time; }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// Every clip counts as one second long here, where Unity goes by the clip's own length.
        /// </summary>
        public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.time - m_StartTime < ClipLength); } }
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// Emits nothing in this stub, unlike Unity.
        /// </summary>
        public void Emit(int count) { }
        public bool isPlaying { get { return m_Playing; } }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Always 0 here, whatever level is set, unlike Unity.
        /// </summary>
        public static int GetQualityLevel() { return 0; }
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
