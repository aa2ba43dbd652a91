/*
 * Caches a pooled object's GameObject and Transform in Awake, unless a Transform was already
 * assigned, and gathers all child MeshRenderers into Renderers.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour {

    public GameObject prefab;

    public bool Active = false;

    public bool DisableRenderers = false;
    public MeshRenderer[] Renderers;


    public GameObject gameObjCached;
    public Transform transformCached;


    // Use this for initialization
    void Awake() {

        if (transformCached == null) {
            gameObjCached = gameObject;
            transformCached = gameObjCached.transform;
        }

        Renderers = gameObjCached.GetComponentsInChildren<MeshRenderer>();
    }
}
