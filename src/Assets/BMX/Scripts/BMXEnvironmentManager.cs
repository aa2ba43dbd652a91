/*
 * Caches the track's tile prefabs by resource path in one lazily created instance. LoadEnvironment
 * loads every path up front through GetPrefab, and later GetPrefab calls answer from the
 * dictionary. UnloadEnvironment drops those entries, then asks Unity to free assets that nothing
 * references.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Keeps the track's tile prefabs of the current theme loaded.
public class BMXEnvironmentManager
{
    private static BMXEnvironmentManager m_Instance;

    /// <summary>
    /// Keyed by resource path. A path that loads nothing is stored as null and not loaded again.
    /// </summary>
    private Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();

    public static BMXEnvironmentManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new BMXEnvironmentManager();
            }
            return m_Instance;
        }
    }

    public void Initialise()
    {
        // Clears the cache without asking Unity to unload anything.
        m_Prefabs.Clear();
    }

    // Every path of ResourcePaths.EnvPrefabs: the city and its park make up the one theme there is.
    private static IEnumerable<string> PathsOf(enCellTheme theme)
    {
        foreach (FieldInfo field in typeof(ResourcePaths.EnvPrefabs).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            yield return (string)field.GetValue(null);
        }
    }

    public void LoadEnvironment(enCellTheme theme)
    {
        foreach (string path in PathsOf(theme))
        {
            GetPrefab(path);
        }
    }

    public void UnloadEnvironment(enCellTheme theme)
    {
        foreach (string path in PathsOf(theme))
        {
            if (m_Prefabs.ContainsKey(path))
            {
                m_Prefabs.Remove(path);
            }
        }
        // Runs after the entries are removed, so the cache no longer holds those prefabs when
        // Unity frees them.
        Resources.UnloadUnusedAssets();
    }

    public GameObject GetPrefab(string path)
    {
        GameObject prefab;
        if (!m_Prefabs.TryGetValue(path, out prefab))
        {
            prefab = (GameObject)Resources.Load(path, typeof(GameObject));
            m_Prefabs[path] = prefab;
        }
        return prefab;
    }
}
