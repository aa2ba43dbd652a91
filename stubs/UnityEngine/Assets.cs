// Stand-in for Unity's assets and their loading (UnityEngine: Resources, TextAsset, Texture, Material, Shader, AudioClip, Font): text assets from src/Assets/Resources, blank placeholders for the missing art, Instantiate's copy and the scene loader's filling of unset references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load serves .json, .txt, .xml and .bytes files under the data folder's Resources
    /// as TextAssets and any other requested type as a blank from Blanks, caching either per path
    /// and type. Blanks also fills a behaviour's null serialized fields, and Cloner copies a
    /// GameObject tree in two passes: objects and components first, recording each original's copy,
    /// then component fields remapped through that record.
    /// </summary>
    public class TextAsset : Object
    {
        readonly string m_Text;
        internal TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public class Texture : Object
    {
        /// <summary>
        /// Every texture reports 64 by 64 here; Unity gives its real size.
        /// </summary>
        public virtual int width { get { return 64; } }
        public virtual int height { get { return 64; } }
    }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class Font : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name yields a new shader here; Unity's Shader.Find returns null for one it can't
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public Shader shader;
        internal Material() { }
        public Material(string contents) { shader = new Shader { name = contents }; }
        public Material(Shader shader) { this.shader = shader; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
        public void SetTexture(string propertyName, Texture value) { m_Textures[propertyName] = value; }
        /// <summary>
        /// Float values are dropped and SetPass only answers true; Unity keeps the value and sets
        /// up the pass.
        /// </summary>
        public void SetFloat(string propertyName, float value) { }
        public bool SetPass(int pass) { return true; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".json", ".txt", ".xml", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object found;
            if (s_Loaded.TryGetValue(key, out found) && found) return found;
            string root = Path.Combine(Application.dataPath, "Resources");
            foreach (string ext in s_TextExtensions)
            {
                string file = Path.Combine(root, path + ext);
                if (File.Exists(file) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                {
                    found = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    s_Loaded[key] = found;
                    return found;
                }
            }
            if (systemTypeInstance == typeof(TextAsset)) return null;
            // Unity returns null for a missing asset; here other types get a blank, a cube for
            // Object or GameObject, or null for a component BlankableComponent refuses or a type
            // without a parameterless constructor.
            found = Blanks.Asset(systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance, Path.GetFileName(path));
            s_Loaded[key] = found;
            return found;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return null; }
    }

    // Blank placeholders for art that isn't here, and for scene references the build's scenes had set.
    internal static class Blanks
    {
        // The host widens this to the kits' components; game components never get a blank.
        public static Func<Type, bool> BlankableComponent = t => t.Assembly == typeof(Object).Assembly;

        public static GameObject Cube(string name, bool asset)
        {
            GameObject go = new GameObject(name, asset);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            go.AddComponent<Animation>();
            go.AddComponent<AudioSource>();
            return go;
        }

        public static Object Asset(Type type, string name)
        {
            bool was = PlayerLoop.CreatingAsset;
            PlayerLoop.CreatingAsset = true;
            try { return Make(type, name, null); } finally { PlayerLoop.CreatingAsset = was; }
        }

        static Object Make(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type != typeof(GameObject) && type != typeof(Transform) && !BlankableComponent(type)) return null;
                // A blank object is a cube; a blank component stands alone on an object of its own.
                GameObject go = type == typeof(GameObject) ? Cube(name, PlayerLoop.CreatingAsset) : new GameObject(name, PlayerLoop.CreatingAsset);
                if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        // The fields Unity serializes: public or [SerializeField], not readonly or [NonSerialized], up to the engine's own types.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && t.GetConstructor(Type.EmptyTypes) != null && !t.IsArray && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        // Where the blanks of a component's references go; the host may put them elsewhere than on its object.
        public static Func<MonoBehaviour, Transform> BlankParent = owner => owner.transform;

        // As Unity's scene loading does: unset engine references become blanks, unset arrays and lists empty, serializable classes new.
        public static void FillUnsetReferences(MonoBehaviour owner) { Fill(owner, BlankParent(owner), "", 0); }

        static void Fill(object target, Transform parent, string prefix, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object value = f.GetValue(target);
                object filled = FillValue(f.FieldType, value, parent, prefix + f.Name, depth);
                if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
            }
        }

        static object FillValue(Type t, object value, Transform parent, string name, int depth)
        {
            // Unity leaves an unset reference null; here a null engine-type field gets a new blank
            // under BlankParent's transform.
            if (typeof(Object).IsAssignableFrom(t)) return (Object)value == null ? Make(t, name, parent) : value;
            if (t == typeof(string)) return value ?? "";
            if (t.IsArray)
            {
                Array array = (Array)value ?? Array.CreateInstance(t.GetElementType(), 0);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(FillValue(t.GetElementType(), array.GetValue(i), parent, name + "[" + i + "]", depth), i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return value ?? Activator.CreateInstance(t);
            if (!IsSerializableClass(t) || depth >= 4) return value;
            if (value == null) value = Activator.CreateInstance(t);
            Fill(value, parent, name + ".", depth + 1);
            return value;
        }
    }

    // Instantiate: copies the object tree, its components and their serialized fields, pointing references inside the tree at the copies.
    internal static class Cloner
    {
        public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Only value, string and engine-reference fields are copied, so a cloned Material
                // starts with no textures, unlike Unity's copy.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyAllFields(original, copy, original.GetType(), null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            PlayerLoop.BeginDefer();
            try
            {
                GameObject root = CopyTree(source, null, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                root.transform.localPosition = position ?? source.transform.localPosition;
                root.transform.localRotation = rotation ?? source.transform.localRotation;
                return original is GameObject ? (Object)root : map[original];
            }
            finally
            {
                PlayerLoop.EndDefer();
            }
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.m_Parent = parent;
                parent.m_Children.Add(copy.transform);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copied = (Component)Activator.CreateInstance(c.GetType(), true);
                copied.m_GameObject = copy;
                copy.m_Components.Add(copied);
                map[c] = copied;
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, copy.transform, map);
            foreach (Component c in copy.m_Components) if (!(c is Transform)) PlayerLoop.ComponentAdded(c);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
            // Arrays and lists are new, but plain serializable-class elements stay shared with the
            // original, where Unity gives the clone its own.
            Array array = value as Array;
            if (array != null && !array.GetType().GetElementType().IsValueType)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (array != null) return array.Clone();
            if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            return value;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
            Type t = source.GetType();
            if (t.Assembly == typeof(Object).Assembly) { CopyAllFields(source, copy, t, map); return; }
            foreach (FieldInfo f in Blanks.SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(source), map, 0));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || !Blanks.IsSerializableClass(value.GetType()) || depth > 4) return Remap(value, map);
            object copy = Activator.CreateInstance(value.GetType());
            // Only public fields are copied, [NonSerialized] ones included; Unity also copies
            // [SerializeField] private fields and skips [NonSerialized] ones.
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
            return copy;
        }

        // Engine components and assets: their own values and references; state kept in other objects starts new.
        static void CopyAllFields(object source, object copy, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(Behaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType)))
                        f.SetValue(copy, map == null ? f.GetValue(source) : Remap(f.GetValue(source), map));
        }
    }
}
