/*
 * Reuses instantiated prefab copies instead of creating and destroying them. The static methods
 * forward to the single instance registered in Awake, so they fail until that has run. Pools are
 * keyed by source prefab and hold AVManagedGameObject wrappers whose activeInScene flag marks them
 * as in use. Create takes the first free wrapper or instantiates a new child of this object, while
 * Recycle just clears the flag and deactivates the object. _NUKE destroys every pooled object and
 * forgets all pools.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolingManager : MonoBehaviour {
    public class ManagedObjectPool {
        public List<AVManagedGameObject> Objects = new List<AVManagedGameObject>();
    }

    private static PoolingManager Manager;

    // prefab, manager
    Dictionary<GameObject, ManagedObjectPool> m_ManagedObjectPools = new Dictionary<GameObject, ManagedObjectPool>();

public static AVManagedGameObject Create(GameObject prefab){
        return Create(prefab, Vector3.zero);
    }

    /// <summary>
    /// Picks from the array at random. The integer Range excludes its upper bound, so indexes run
    /// from 0 to Length - 1, and the array must not be empty.
    /// </summary>
    public static AVManagedGameObject CreateRandom(GameObject[] prefab) {
        return Create(prefab[Random.Range(0, prefab.Length)], Vector3.zero);

    }

    public static AVManagedGameObject Create(GameObject prefab, Vector3 position) {
        return Create(prefab, position, Quaternion.identity);
    }

    public static AVManagedGameObject Create(GameObject prefab, Vector3 position, Quaternion rotation) {
        return Manager.GetPrefabObject(prefab, position, rotation);
    }

    //Returns true if the pool holds an inactive instance of the prefab.
    public static bool GetIsOneInPool(GameObject prefab) {
        if (Manager.m_ManagedObjectPools.ContainsKey(prefab)
            && Manager.FindPrefabInPool(prefab) != null) {
            return true;
        }
        return false;
    }

    public static void Recycle(AVManagedGameObject obj) {
        if (obj == null) {
            return;
        }

        Manager.DestroyManagedGameObject(obj);
    }

    public static void Recycle(GameObject obj) {
        if (obj == null) {
            return;
        }

        Manager.DestroyObject(obj);
    }

    public static void _NUKE() {
        Manager._NUKEALL();
    }

    private void Awake() {
        Manager = this;
    }

    /// <summary>
    /// A prefab's pool is created on its first use, so the FindPrefabInPool lookup always finds a
    /// key. Position and rotation are applied after activation, to reused and new objects alike.
    /// </summary>
    private AVManagedGameObject GetPrefabObject(GameObject prefab, Vector3 position, Quaternion rotation) {
        if (!m_ManagedObjectPools.ContainsKey(prefab)) {
            m_ManagedObjectPools.Add(prefab, new ManagedObjectPool());
        }

        AVManagedGameObject obj = FindPrefabInPool(prefab);
        if (obj == null) {
            obj = CreateNewPrefabInPool(prefab);
        }

        obj.activeInScene = true;
        obj.gameObject.SetActive(true);
        obj.transform.position = position;
        obj.transform.rotation = rotation;

        return obj;
    }

    /// <summary>
    /// Linear scan that returns the first wrapper not in use, or null if all are active, so its
    /// cost grows with pool size.
    /// </summary>
    private AVManagedGameObject FindPrefabInPool(GameObject prefab) {
        ManagedObjectPool pool = m_ManagedObjectPools[prefab];
        int count = pool.Objects.Count;
        for (int i = 0; i < count; i++) {
            AVManagedGameObject obj = pool.Objects[i];
            if (!obj.activeInScene) {
                return obj;
            }
        }
        return null;
    }

    private AVManagedGameObject CreateNewPrefabInPool(GameObject prefab) {
        // A new instance is parented to the manager's transform and added to the pool;
        // GetPrefabObject then marks it in use.
        AVManagedGameObject obj = new AVManagedGameObject((GameObject)Instantiate(prefab));
        obj.prefab = prefab;
        m_ManagedObjectPools[prefab].Objects.Add(obj);
        obj.transform.parent = transform;
        return obj;
    }

    private void DestroyManagedGameObject(AVManagedGameObject obj) {
        obj.activeInScene = false;
        obj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles three cases. If obj is itself a pool's prefab key, every instance of that prefab is
    /// deactivated. If it is a pooled instance, only that one is deactivated. Otherwise it is not
    /// pooled and is destroyed outright.
    /// </summary>
    private void DestroyObject(GameObject obj) {
        if (obj != null) {

            if (m_ManagedObjectPools.ContainsKey(obj)) {
                ManagedObjectPool pool = m_ManagedObjectPools[obj];
                int count = pool.Objects.Count;
                for (int i = 0; i < count; i++) {
                    DestroyManagedGameObject(pool.Objects[i]);
                }
                return;
            }
            foreach (ManagedObjectPool pool in m_ManagedObjectPools.Values) {
                AVManagedGameObject managed = pool.Objects.Find(o => o.gameObject == obj);
                if (managed != null) {
                    DestroyManagedGameObject(managed);
                    return;
                }
            }
            Destroy(obj);
        }
    }

    /// <summary>
    /// Destroys every instance and clears all pools, so later Create calls build new instances from
    /// scratch.
    /// </summary>
    private void _NUKEALL() {
        foreach (ManagedObjectPool pool in m_ManagedObjectPools.Values) {
            for (int i = 0; i < pool.Objects.Count; i++) {
                Destroy(pool.Objects[i].gameObject);
            }
            pool.Objects.Clear();
        }

        m_ManagedObjectPools.Clear();
    }

    private void _NUKEOBJECT(GameObject obj) {
        Destroy(obj);
    }
}
