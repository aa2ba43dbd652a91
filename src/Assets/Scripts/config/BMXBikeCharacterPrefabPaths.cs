/*
 * Prefab paths relative to a Resources folder. BMXCharaceBikeManager assigns them to asset
 * entries, and BMXCharacterAssetData passes them to Resources.Load. The wing paths feed both the
 * bike and glider lists, and the character paths feed the character list.
 */
using UnityEngine;

public class BMXBikeCharacterPrefabPaths : MonoBehaviour
{	
	// Wings
	public const string WINGS1 = "Wings/Wing 1";
	public const string WINGS2 = "Wings/Wing 2";
	public const string WINGS3 = "Wings/Wing 3";
	public const string WINGS4 = "Wings/Wing 4";
	public const string WINGS5 = "Wings/Wing 5";
	
	// Characters
	public const string BELAIR 		= "Characters/Cars/BelAir";
	public const string BUGGY 		= "Characters/Cars/Buggy";
	public const string BUGGY_2 		= "Characters/Cars/Buggy2";
	public const string CORVETTE 	= "Characters/Cars/Corvette";
	public const string COUNTACH 	= "Characters/Cars/Countach";
	public const string COUNTACH_2 	= "Characters/Cars/Countach2";
	public const string FORDGT 		= "Characters/Cars/FordGT";
	public const string FORDGT2 		= "Characters/Cars/FordGT2";
}
