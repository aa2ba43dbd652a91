/*
 * Serializable record pairing a mesh name and resource path with its smart materials; ToString
 * shows the path, or "Unset" when there is none.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class AVSmartMesh
{
	[HideInInspector]
	public GameObject obj; 
	public string Name;
    public string MeshPath;

    public List<AVSmartMaterial> Materials;
	
	public override string ToString()
	{
		if (string.IsNullOrEmpty(MeshPath))
		{
			return "Unset";
		}

		return MeshPath;
	}
}
