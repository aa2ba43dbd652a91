/*
 * Loads a Texture2D from Resources by path the first time Texture is read, and frees it when
 * Unload is called. At quality level 0 it first tries the path with the -sd suffix and falls back
 * to the plain path. A static counter goes up on each load and down on each unload of a texture
 * that was present.
 */
using System;
using UnityEngine;

[Serializable]
public class SmartTexture2D
{
    private const string SDSuffix = "-sd";
    private static int m_LoadedTextures;
    private Texture2D m_BaseTex;
    public string m_TexturePath;
    public float SizeMultiplier = 1f;

	public SmartTexture2D()
	{
	}

    public SmartTexture2D(string texturePath)
    {
        this.m_TexturePath = texturePath;
    }

    public Texture2D Texture
    {
        get
        {
            if (this.m_BaseTex == null)
            {
                this.LoadTexture();
            }
            return this.m_BaseTex;
        }
    }

    public void LoadTexture()
    {
        Texture2D textureAsset = null;
        if (QualitySettings.GetQualityLevel() == 0)
        {
            textureAsset = Resources.Load(this.m_TexturePath + SDSuffix, typeof(Texture2D)) as Texture2D;
        }
        if (textureAsset == null)
        {
            // If both loads return null, m_BaseTex stays null and every later Texture read tries
            // the load again.
            textureAsset = Resources.Load(this.m_TexturePath, typeof(Texture2D)) as Texture2D;
        }
        else
        {
            // Set only when the -sd texture loaded; loading the plain texture leaves the earlier
            // value as it is.
            this.SizeMultiplier = 2f;
        }
        this.m_BaseTex = textureAsset;
        m_LoadedTextures++;
    }

    public void Unload()
    {
        if (this.m_BaseTex != null)
        {
            m_LoadedTextures--;
            Resources.UnloadAsset(this.m_BaseTex);
            this.m_BaseTex = null;
        }
    }
}
