/*
 * Numeric ids for characters and wing bikes, given both as enums and as int constants with
 * matching values. These values are the list positions where BMXCharaceBikeManager inserts
 * entries, so changing one without changing the insertion order breaks lookups.
 */
using UnityEngine;

public class BMXCharacterBikeIds : MonoBehaviour
{
    /// <summary>
    /// Members are listed out of numeric order, but each has an explicit value that matches its
    /// constant below.
    /// </summary>
    public enum Characters {CORVETTE = 3,
                            COUNTACH = 4,
                            COUNTACH_2 = 5,
                            BUGGY = 1,
                            BUGGY_2 = 2,
                            BELAIR = 0,
                            FORDGT = 6,
                            FORDGT_2 = 7,
                            };
	
	/// <summary>
	/// Implicit values 0 to 4, matching the WINGS constants.
	/// </summary>
	public enum Bikes {WINGS1,WINGS2,WINGS3,WINGS4,WINGS5};
	
	// CHARACTER IDS
	public const int CORVETTE = 3;
	public const int COUNTACH = 4;
	public const int COUNTACH_2 = 5;
	public const int BUGGY = 1;
	public const int BUGGY_2 = 2;
	public const int BELAIR = 0;
	
	public const int FORDGT = 6;
	public const int FORDGT_2 = 7;
	
	// BIKE IDS
	public const int WINGS1		= 0;
	public const int WINGS2		= 1;
	public const int WINGS3		= 2;
	public const int WINGS4		= 3;
	public const int WINGS5		= 4;

	
}
