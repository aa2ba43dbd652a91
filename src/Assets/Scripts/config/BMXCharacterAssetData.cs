/*
 * Holds one prefab path and the GameObject loaded from it on demand. Load reads the object through
 * Resources.Load, IsLoaded reports whether it is held, ObjectData returns it and logs an error
 * when it is missing, and Unload drops the reference.
 */
using UnityEngine;

public class BMXCharacterAssetData
{	
	public string Path;
	
	public GameObject ObjectData
	{
		get
		{
			if(_ObjectData == null)
			{
				Debug.LogError(" Returning a GameObject that hasn't yet been loaded! ["+Path+"]");
			}
			return _ObjectData;
		}
	}
	
	private GameObject _ObjectData;
	
	// Returns whether or not the character has been loaded
	public bool IsLoaded()
	{
		if(_ObjectData != null)
			return true;
		
		return false;
	}
	
	public void Load()
	{
		// The as cast yields null for a missing path or a non-GameObject asset. In that case the
		// error is logged and the entry stays unloaded.
		_ObjectData = Resources.Load(Path,typeof(GameObject)) as GameObject;
		if(_ObjectData == null)
		{
			Debug.LogError(" Issue loading GameObject from path: "+Path);
		}
	}
	
	public void Unload()
	{
		_ObjectData = null;
	}
}
