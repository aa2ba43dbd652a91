/*
 * Component with empty Start and Update, so it has no runtime effect.
 */
using UnityEngine;

public class GameTextValues : MonoBehaviour 
{
	void Start()
	{
	}

	void Update()
	{
	}
}
