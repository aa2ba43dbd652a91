/*
 * Wraps a scene GameObject so pooled objects can be handled like components. The constructor
 * caches the object and its Transform once, and gameObject, transform and name forward to them.
 * prefab and activeInScene are plain values this class only stores. Passing a null object makes
 * the constructor throw a NullReferenceException when it reads the transform.
 */
using UnityEngine;

public class AVManagedGameObject {
    private GameObject m_CachedGameObject;
    private Transform m_CachedTransform;

    private GameObject m_PrefabObjectReference;

    private bool m_ActiveInScene;

    public AVManagedGameObject(GameObject gObj) {
        if (m_CachedGameObject == null) {
            m_CachedGameObject = gObj;
        }

        if (m_CachedTransform == null) {
            m_CachedTransform = m_CachedGameObject.transform;
        }
    }

    // Getter / Setters

    public GameObject prefab {
        get {
            return m_PrefabObjectReference;
        }
        set {
            m_PrefabObjectReference = value;
        }
    }

    public bool activeInScene {
        get {
            return m_ActiveInScene;
        }
        set {
            m_ActiveInScene = value;
        }
    }

    // Mimic certain keywords
    public GameObject gameObject {
        get {
            return m_CachedGameObject;
        }
    }

    public Transform transform {
        get {
            return m_CachedTransform;
        }
    }

    public string name {
        get {
            return m_CachedGameObject.name;
        }
        set {
            m_CachedGameObject.name = value;
        }
    }
}
