/*
 * Scene singleton holding a serialized list of smart materials, with helpers that load or release
 * their textures in bulk. Unloading calls Unload on each non-null entry, then asks Unity to free
 * assets nothing references any more.
 */
using UnityEngine;
using System.Collections.Generic;


public class BMXResourceManager : MonoBehaviour
{
	private static readonly bool SimulateLoadingInEditor = true;
	
	private static BMXResourceManager _Instance;
	
	public List<AVSmartMaterial> NewYorkMaterials = new List<AVSmartMaterial>();  

	public static BMXResourceManager Instance
	{
		get
        {
			// If no instance has awoken yet, the scene is searched, and the result stays null when
			// no such component exists.
			if (_Instance == null)
			{
				_Instance = BMXResourceManager.FindObjectOfType(typeof(BMXResourceManager)) as BMXResourceManager;
			}
			
			return _Instance;
		}
	}

	public void Awake ()
	{
		// Each Awake overwrites the reference, so the most recently awakened component wins.
		_Instance = this;
	}
	
	private void LoadTextureList (List<AVSmartMaterial> texList)
	{
		for (int i = 0; i < texList.Count; i++)
		{
			if (texList[i] != null)
            {
				texList[i].Load();
			}
		}
	}
	
	private void UnloadTextureList(List<AVSmartMaterial> texList)
	{
        // This should help reduce the memory consumption since we are quite memory constrained
        if(SimulateLoadingInEditor || !IsInEditor())
        {
            for (int i = 0; i < texList.Count; i++)
            {
                if (texList[i] != null)
                {
                    texList[i].Unload();
                }
            }

		    Resources.UnloadUnusedAssets();
        }
	}

    private bool IsInEditor()
    {
        return false;
    }

    private void OnApplicationQuit ()
    {
	}
}
