/*
 * Keeps one shared Material per texture for each of three shader families, creating it on first
 * request and returning that same instance on later requests. The SetAllChildRenderersBasic
 * overloads walk the renderers under a GameObject, read the texture from each one's current shared
 * material, and swap in the cached material picked by the alpha and semi flags. The three
 * dictionaries are separate, so one texture can end up with up to three materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class REMaterialManager
{
	static private REMaterialManager m_Instance;
	private Dictionary<Texture2D, Material> m_MaterialList = new Dictionary<Texture2D, Material>();
	private Dictionary<Texture2D, Material> m_SemiAlphaMaterialList = new Dictionary<Texture2D, Material>();
    private Dictionary<Texture2D, Material> m_AlphaMaterialList = new Dictionary<Texture2D, Material>();

	static public REMaterialManager Instance
	{
		get
		{
			if( m_Instance == null ) m_Instance = new REMaterialManager();
			return m_Instance;
		}
	}
	
	public Material GetBasicMaterial( Texture2D tex )
	{
		// A null texture gets null instead of a material, and SetAllChildRenderersBasic assigns
		// that null to the renderer as is.
		if( tex == null ) return null;
		
		if( m_MaterialList.ContainsKey( tex ) )
		{
			return m_MaterialList[tex];
		}
		else
		{
			Material mat = new Material( Shader.Find( "Mobile/Unlit (Supports Lightmap)" ) );
			mat.mainTexture = tex;
			m_MaterialList.Add( tex, mat );
			return mat;
		}
	}


    //REUnlitAlpha
    public Material GetSemiAlphaMaterial(Texture2D tex)
    {
        if (tex == null) return null;

        if (m_SemiAlphaMaterialList.ContainsKey(tex))
        {
            return m_SemiAlphaMaterialList[tex];
        }
        else
        {
            Material mat = new Material(Shader.Find("Editor/REUnlitAlpha"));
            mat.mainTexture = tex;
            m_SemiAlphaMaterialList.Add(tex, mat);
            return mat;
        }
    }

    //Mobile/Particles/Alpha Blended
    public Material GetBasicAlphaMaterial(Texture2D tex)
    {
        if (tex == null) return null;

        if (m_AlphaMaterialList.ContainsKey(tex))
        {
            return m_AlphaMaterialList[tex];
        }
        else
        {
            Material mat = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
            mat.mainTexture = tex;
            m_AlphaMaterialList.Add(tex, mat);
            return mat;
        }
    }

	public void SetAllChildRenderersBasic( GameObject obj )
	{
		SetAllChildRenderersBasic( obj, false );
	}
	
	public void SetAllChildRenderersBasic( GameObject obj, bool alpha )
	{
		SetAllChildRenderersBasic( obj, alpha, false );
	}
	
	public void SetAllChildRenderersBasic( GameObject obj, bool alpha, bool semi )
	{
		// Passing true also collects renderers on inactive children.
		Renderer[] list = obj.GetComponentsInChildren<Renderer>( true ); 
		
		if( list != null )
		{
			foreach( Renderer r in list )
			{
				if( r.sharedMaterial != null )
				{
					// An explicit cast, so a main texture that is not a Texture2D throws here. A
					// missing texture gives null, which each getter turns into a null material.
					Texture2D tex = (Texture2D)r.sharedMaterial.mainTexture;
					
					// When alpha is false, semi is ignored. When alpha is true, semi picks between
					// the REUnlitAlpha and particle alpha-blended caches.
					if( alpha )
					{
						if( semi )
						{
							r.material = Instance.GetSemiAlphaMaterial( tex );
						}
						else
						{
							r.material = Instance.GetBasicAlphaMaterial( tex );
						}
					}
					else
					{
						r.material = Instance.GetBasicMaterial( tex );
					}
				}
			}
		}
	}
}
