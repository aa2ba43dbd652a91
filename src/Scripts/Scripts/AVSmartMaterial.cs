/*
 * Serializable material wrapper that fills its material's main texture and "_LightMap" slot from
 * Resources paths and clears them again. All instances share a static cache keyed by path, and
 * each entry counts its outstanding loads. Load fills only empty slots, so a second call does not
 * count twice. Unload decrements each path and removes an entry once its count reaches zero.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class AVSmartMaterial
{
	protected class SmartTexture
	{
		public Texture2D Tex;
		public int RefCount;
	}

	/// <summary>
	/// When false, Load skips the lightmap, but Unload still clears it and decrements its path
	/// whenever LightmapTexturePath is set.
	/// </summary>
	public static bool UsingLightmaps = true;
	
	public Material Mat;
	public string TexturePath;
	public string LightmapTexturePath;
	public string MatPath;
	public int RefCount;
	static Dictionary<string, SmartTexture> m_CachedTextures;

    public void Load()
    {
        if(Mat != null && Mat.mainTexture == null)
        {
            Mat.mainTexture = LoadTextureFromString(TexturePath);
        }
         
        if(Mat != null && !string.IsNullOrEmpty(LightmapTexturePath) && LightmapTexturePath.Length > 0 &&
           Mat.GetTexture("_LightMap") == null && UsingLightmaps)
        {
            Mat.SetTexture("_LightMap", LoadTextureFromString(LightmapTexturePath));
        }
    }
    
    public void Unload()
    {
        if(Mat != null)
        {
            RemoveTextureByString(TexturePath);
            
            Mat.mainTexture = null;
            
            if(!string.IsNullOrEmpty(LightmapTexturePath) && LightmapTexturePath.Length > 0)
            {
            	Mat.SetTexture("_LightMap", null);
				RemoveTextureByString(LightmapTexturePath);
            }
        }
        else
        {
            Debug.LogError("Problem Unloading texture: " + TexturePath);
        }
    }
    

	private static Texture2D LoadTextureFromString(string texName)
	{
		SmartTexture resultTex = null;
		
		if (m_CachedTextures == null)
		{
			m_CachedTextures = new Dictionary<string, SmartTexture>();

			// A failed load is still cached with a null Tex, so later requests for that path
			// return null without retrying until its count drops to zero.
			resultTex = LoadNewTextureFromRes(texName);

			m_CachedTextures.Add(texName, resultTex);
		}
		else if (m_CachedTextures.ContainsKey(texName))
		{
			resultTex = m_CachedTextures[texName];
		}
		else
		{
			resultTex = LoadNewTextureFromRes(texName);

			m_CachedTextures.Add(texName, resultTex);
		}
		
		// Example: two materials sharing a path raise the count to 2. The first Unload brings it
		// to 1 and keeps the texture, and the second removes the entry.
		resultTex.RefCount++;
		
		return resultTex.Tex;
	}

	private static SmartTexture LoadNewTextureFromRes(string texName)
	{
		SmartTexture bmxTex = new SmartTexture();

		bmxTex.Tex = Resources.Load(texName) as Texture2D;

		if (bmxTex.Tex == null)
		{
			Debug.LogError("AVSmartMaterial: Problem loading texture from path: " + texName);
		}

		return bmxTex;
	}
	
	private static void RemoveTextureByString(string texName)
	{
		// Removing before anything was loaded only creates the cache, and unknown paths are
		// ignored.
		if (m_CachedTextures == null)
		{
			m_CachedTextures = new Dictionary<string, SmartTexture>();
		}
		else if (m_CachedTextures.ContainsKey(texName))
		{
			SmartTexture bmxTex = m_CachedTextures[texName];
			
			bmxTex.RefCount--;
			
			if (bmxTex.RefCount <= 0)
			{
				bmxTex.Tex = null;

				m_CachedTextures.Remove(texName);
			}
		}
	}
	
}
