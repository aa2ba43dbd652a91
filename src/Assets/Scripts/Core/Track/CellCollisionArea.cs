/*
 * Serializable data for one collision box on a track cell: a length range, a lean range, a gizmo
 * color, and flags for whether the box can be jumped or ducked.
 */
using System;
using UnityEngine;

[Serializable]
public class CellCollisionArea
{
    public float LengthStart;
    public float LengthEnd;
    public float LeanStart;
    public float LeanEnd;
    public Color color;
    public bool Jumpable;
    public bool Duckable;

	public CellCollisionArea()
	{
	}
}
