// Stand-in for Unity's player loop: frames, messages in Unity's order, coroutines, destruction at the end of the frame and scene loading from the host's scene list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        /// <summary>
        /// Every frame advances game time by exactly this amount, so Time.deltaTime is fixed. In
        /// Unity, deltaTime follows the real length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> s_Pending = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Unfilled = new List<MonoBehaviour>();
        // The scene's colliders and cameras, kept apart for the queries made every frame.
        public static readonly List<Collider> Colliders = new List<Collider>();
        public static readonly List<Camera> Cameras = new List<Camera>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_Defer;
        static bool s_FillBlanks;
        static AsyncOperation s_PendingLoad;

        // The host's scene list: each builds the objects of one scene.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string LoadedLevel = "";
        public static string RequestedLevel;
        public static bool QuitRequested;
        public static bool CreatingAsset;

        public static void Register(GameObject go) { s_Objects.Add(go); }

        public static IEnumerable<Component> FindComponents(Type type)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        // ---- messages ----
        static MethodInfo Find(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && m.GetParameters().Length <= 1) { found = m; break; }
            s_Methods[key] = found;
            return found;
        }

        public static bool Has(MonoBehaviour b, string message) { return Find(b.GetType(), message) != null; }

        public static void Send(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator && b.gameObject != null) StartCoroutine(b, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        public static void Report(Exception e)
        {
            Debug.LogException(e);
        }

        public static void SendToAll(string message, object arg = null)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.isActiveAndEnabled) Send(b, message, arg);
        }

        // ---- life cycle ----
        public static void ComponentAdded(Component c)
        {
            if (!c.gameObject.m_IsAsset && c is Collider) Colliders.Add((Collider)c);
            if (!c.gameObject.m_IsAsset && c is Camera) Cameras.Add((Camera)c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.m_IsAsset) return;
            s_Behaviours.Add(b);
            if (s_FillBlanks) s_Unfilled.Add(b);
            if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (s_Defer > 0) { if (!s_Pending.Contains(b)) s_Pending.Add(b); return; }
            if (!b.m_Awoken) { b.m_Awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b.m_OnEnableCalled) { b.m_OnEnableCalled = false; Send(b, "OnDisable"); }
        }

        public static void BeginDefer() { s_Defer++; }
        public static void EndDefer() { if (--s_Defer == 0) FlushPending(); }

        // Runs the Awake and OnEnable messages held back while a scene or a copy was built.
        public static void FlushPending()
        {
            int depth = s_Defer;
            s_Defer = 0;
            MonoBehaviour[] pending = s_Pending.ToArray(), unfilled = s_Unfilled.ToArray();
            s_Pending.Clear();
            s_Unfilled.Clear();
            foreach (MonoBehaviour b in unfilled) Blanks.FillUnsetReferences(b);
            foreach (MonoBehaviour b in pending)
                if (!b.m_Destroyed && b.gameObject.activeInHierarchy) Wake(b);
            s_Defer = depth;
        }

        public static void HierarchyActivationChanged(GameObject go, bool nowActive)
        {
            List<Component> all = new List<Component>();
            go.CollectComponents(typeof(MonoBehaviour), true, all);
            foreach (Component c in all)
            {
                MonoBehaviour b = (MonoBehaviour)c;
                if (b.gameObject.activeInHierarchy != nowActive) continue;
                if (nowActive) Wake(b);
                else { Sleep(b); b.StopAllCoroutines(); }
            }
        }

        public static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.gameObject.activeInHierarchy || b.gameObject.m_IsAsset) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        public static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(obj);
        }

        public static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                go.transform.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (comp is MonoBehaviour)
            {
                MonoBehaviour b = (MonoBehaviour)comp;
                Sleep(b);
                if (b.m_Awoken) Send(b, "OnDestroy");
                b.StopAllCoroutines();
                s_Behaviours.Remove(b);
            }
            if (comp is Collider) Colliders.Remove((Collider)comp);
            if (comp is Camera) Cameras.Remove((Camera)comp);
            if (comp != null && comp.gameObject != null) comp.gameObject.m_Components.Remove(comp);
            obj.m_Destroyed = true;
        }

        // ---- coroutines ----
        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            owner.m_Coroutines.Add(co);
            co.Step();
            return co;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Destroyed) continue;
                foreach (Coroutine co in b.m_Coroutines.ToArray())
                    if (!co.m_Done && co.IsReady(endOfFrame)) co.Step();
            }
        }

        // ---- the frame ----
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) { b.m_Started = true; Send(b, "Start"); }
            // No FixedUpdate is ever sent, unlike Unity, which calls it at the fixed physics rate
            // before Update.
            Each("Update");
            ResumeCoroutines(false);
            Each("LateUpdate");
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled && b.GetComponent<Camera>() != null) Send(b, "OnPostRender");
            GUI.BeginFrame();
            // OnGUI runs once per frame here, unlike Unity, which calls it several times a frame,
            // once for each GUI event such as layout and repaint.
            Each("OnGUI");
            GUI.EndFrame();
            ResumeCoroutines(true);
            foreach (Object obj in s_DestroyQueue.ToArray()) DestroyNow(obj);
            s_DestroyQueue.Clear();
            Input.EndFrame();
            if (s_PendingLoad != null) s_PendingLoad.Tick();
            // A requested name that is missing from Scenes stays in RequestedLevel and is never
            // loaded, with no message. Unity instead logs that the scene is not in the build
            // settings.
            if (RequestedLevel != null && s_PendingLoad == null && Scenes.ContainsKey(RequestedLevel)) LoadLevelNow(RequestedLevel);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Send(b, message);
        }

        // ---- scenes ----
        public static AsyncOperation RequestLevel(string name, bool async)
        {
            RequestedLevel = name;
            if (!async) return null;
            s_PendingLoad = new AsyncOperation(name);
            return s_PendingLoad;
        }

        internal static void AsyncLoadReady(AsyncOperation op)
        {
            if (!Scenes.ContainsKey(op.m_Level)) return;
            s_PendingLoad = null;
            LoadLevelNow(op.m_Level);
            op.Finish();
        }

        public static void LoadLevelNow(string name)
        {
            Action build;
            if (!Scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not in the host's scene list");
            RequestedLevel = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad) DestroyNow(go);
            LoadedLevel = name;
            BeginDefer();
            s_FillBlanks = true;
            try { build(); FlushPending(); } finally { s_FillBlanks = false; s_Defer--; s_Unfilled.Clear(); }
        }

        // Leaves nothing behind: every object, the scene and the clock.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) DestroyNow(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_DestroyQueue.Clear(); s_Pending.Clear(); s_Unfilled.Clear(); Colliders.Clear(); Cameras.Clear();
            s_Defer = 0; s_PendingLoad = null;
            LoadedLevel = ""; RequestedLevel = null; QuitRequested = false;
            Time.Reset();
            Random.Reseed();
            Input.Reset();
            GUI.Reset();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_WaitUntil;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

        internal void Stop() { m_Done = true; m_Owner.m_Coroutines.Remove(this); }

        internal bool IsReady(bool endOfFrame)
        {
            if (m_Wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
            if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
            if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
            // A WWW here is always done, because its request finishes inside its constructor. In
            // Unity, the download runs across frames.
            if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
            return true;
        }

        internal void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); } catch (Exception e) { Stop(); PlayerLoop.Report(e); return; }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator) { m_Stack.Push((IEnumerator)yielded); continue; }
                m_Wait = yielded;
                if (yielded is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)yielded).m_Seconds;
                return;
            }
        }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    // Loads over half a second of game time, then reaches 1 once the scene is in the host's list.
    public sealed class AsyncOperation : YieldInstruction
    {
        internal readonly string m_Level;
        int m_Frames;
        bool m_Done;
        internal AsyncOperation(string level) { m_Level = level; }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : Mathf.Min(0.9f, m_Frames * 0.03f); } }
        /// <summary>
        /// The load always finishes after exactly 30 frames, which is 0.5 s at FrameTime, rather
        /// than when the scene data is ready as in Unity. For a name that is not in Scenes, Tick
        /// keeps counting and the operation never finishes.
        /// </summary>
        internal void Tick() { if (++m_Frames >= 30) PlayerLoop.AsyncLoadReady(this); }
        internal void Finish() { m_Done = true; }
    }

    public static class Time
    {
        static float s_Time;
        static int s_Frames;
        public static float deltaTime { get { return PlayerLoop.FrameTime; } }
        public static float time { get { return s_Time; } }
        internal static int frameCount { get { return s_Frames; } }
        internal static void Advance() { if (s_Frames++ > 0) s_Time += PlayerLoop.FrameTime; }
        internal static void Reset() { s_Time = 0; s_Frames = 0; }
    }
}
