/*
 * Component that loads a prefab from Resources by name on the first GetPrefab call and keeps it
 * until Unload drops the reference.
 */
using System;
using UnityEngine;


[Serializable]
public class AVSmartPrefab : MonoBehaviour
{
	public GameObject prefabObject;
    public string prefabName;


	public GameObject GetPrefab ()
	{
		if (prefabObject == null)
		{
			Load();
		}

		return prefabObject;
	}
    
    public void Load()
    {
		// With no name nothing loads, and GetPrefab returns null.
		if (prefabName == null || prefabName.Equals(string.Empty)) return;

		GameObject g = Resources.Load(prefabName) as GameObject;

		if (g != null)
		{
			prefabObject = g;
		}
    }
    
    public void Unload()
    {
        prefabObject = null;
    }
}
