/*
 * Each frame writes the best score, with digit grouping from the N0 format, into every text mesh.
 */
using UnityEngine;

public class ScoreboardScore : MonoBehaviour 
{
	public tk2dTextMesh[] texts;

	void Update()
	{
		for (int i = 0; i < texts.Length; i++) 
		{
			texts[i].text = "Hi-Score:  " + GameData.BestScore.ToString("N0");
		}
	}
}
