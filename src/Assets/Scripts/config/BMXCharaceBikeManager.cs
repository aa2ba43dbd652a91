/*
 * Builds three lists of asset entries, once, indexed by id, with each slot holding an array of
 * costume variants. Awake calls Initialize, which sets the static Instance and fills the lists
 * only on the first run. Entries start unloaded. Getters bounds-check only the list position. The
 * Clear methods call Unload on every entry but keep the entries, so they can be loaded again. The
 * bike and glider lists hold the same array objects, so loading or unloading through one is
 * visible through the other.
 */
using UnityEngine;
using System.Collections.Generic;

public class BMXCharaceBikeManager : MonoBehaviour
{	
	/// <summary>
	/// The index is the character id from BMXCharacterBikeIds, and each array holds that
	/// character's costumes; here every array holds exactly one.
	/// </summary>
	private List<BMXCharacterAssetData[]> m_CharacterAssetData;
	private List<BMXCharacterAssetData[]> m_BikeAssetData;
	private List<BMXCharacterAssetData[]> m_GliderAssetData;
	
	public static BMXCharaceBikeManager Instance;
	
	void Awake()
	{
		Initialize();
	}
	
	//-----------------------------------------------
	// Clear methods
	//-----------------------------------------------		
	public void ClearCharacters()
	{
		for(int i=0; i < m_CharacterAssetData.Count; i++)
		{
			for(int j=0; j < m_CharacterAssetData[i].Length; j++)
			{
				m_CharacterAssetData[i][j].Unload();
			}
		}
	}
	
	public void ClearBikes()
	{
		for(int i=0; i < m_BikeAssetData.Count; i++)
		{
			for(int j=0; j < m_BikeAssetData[i].Length; j++)
			{
				m_BikeAssetData[i][j].Unload();
			}
		}
	}
	
	public void ClearGliders()
	{
		for(int i=0; i < m_GliderAssetData.Count; i++)
		{
			for(int j=0; j < m_GliderAssetData[i].Length; j++)
			{
				m_GliderAssetData[i][j].Unload();
			}
		}
	}
	
	/// <summary>
	/// Gliders share the bike arrays, so ClearGliders unloads the same entries a second time.
	/// Unload only nulls a reference, so the repeat changes nothing.
	/// </summary>
	public void DestroyAll()
	{
		ClearCharacters();
		ClearBikes();
		ClearGliders();
	}
	
	
	//////////////////////////////////////////////////
	// GETTERS
	//////////////////////////////////////////////////
	public BMXCharacterAssetData GetCharacter(int pos, int costume)
	{
		// Only an upper bound is checked: a pos at or beyond Count returns null. A pos that passes
		// and costume are used as indexes directly, so pos must not be negative and costume must
		// lie within 0 to GetCharacterCostumeCount(pos) - 1.
		if(m_CharacterAssetData.Count > pos)
		{
			return m_CharacterAssetData[pos][costume];
		}
		return null;
	}
	
	/// <summary>
	/// Returns 0 for a pos beyond the list, so a loop over costumes runs zero times.
	/// </summary>
	public int GetCharacterCostumeCount(int pos)
	{
		if(m_CharacterAssetData.Count > pos)
			return m_CharacterAssetData[pos].Length;
		return 0;
	}
	
	public BMXCharacterAssetData GetBike(int pos, int costume)
	{
		if(m_BikeAssetData.Count > pos)
			return m_BikeAssetData[pos][costume];
		
		return null;
	}
	
	public BMXCharacterAssetData GetGlider(int pos, int costume)
	{
		if(m_GliderAssetData.Count > pos)
			return m_GliderAssetData[pos][costume];
		
		return null;
	}
	
	//-----------------------------------------------
	// Initialization method
	//-----------------------------------------------
	private void Initialize()
	{
		Instance = this; // references singleton
		
		// A second Initialize call refreshes Instance but keeps the existing lists and entries.
		if(m_CharacterAssetData != null) // checks initialization
		{
			return;
		}
		
		m_CharacterAssetData = new List<BMXCharacterAssetData[]>();
		m_BikeAssetData = new List<BMXCharacterAssetData[]>();
		m_GliderAssetData = new List<BMXCharacterAssetData[]>();
		
		// CHARACTERS -----------------------------------
		BMXCharacterAssetData[] belAirCharacter = new BMXCharacterAssetData[1];
		belAirCharacter[0] = new BMXCharacterAssetData();
		belAirCharacter[0].Path = BMXBikeCharacterPrefabPaths.BELAIR;
		// Inserting at the current Count works as Add. Each position must equal the id in
		// BMXCharacterBikeIds; this first entry is id 0, and the rest follow up to id 7. If they
		// differ, the getters return the wrong asset.
		m_CharacterAssetData.Insert(0, belAirCharacter);
		
		BMXCharacterAssetData[] buggyCharacter = new BMXCharacterAssetData[1];
		buggyCharacter[0] = new BMXCharacterAssetData();
		buggyCharacter[0].Path = BMXBikeCharacterPrefabPaths.BUGGY;
		m_CharacterAssetData.Insert(1, buggyCharacter);
		
		BMXCharacterAssetData[] buggy2Character = new BMXCharacterAssetData[1];
		buggy2Character[0] = new BMXCharacterAssetData();
		buggy2Character[0].Path = BMXBikeCharacterPrefabPaths.BUGGY_2;
		m_CharacterAssetData.Insert(2, buggy2Character);
		
		BMXCharacterAssetData[] corvetteCharacter = new BMXCharacterAssetData[1];
		corvetteCharacter[0] = new BMXCharacterAssetData();
		corvetteCharacter[0].Path = BMXBikeCharacterPrefabPaths.CORVETTE;
		m_CharacterAssetData.Insert(3, corvetteCharacter);
		
		BMXCharacterAssetData[] countachCharacter = new BMXCharacterAssetData[1];
		countachCharacter[0] = new BMXCharacterAssetData();
		countachCharacter[0].Path = BMXBikeCharacterPrefabPaths.COUNTACH;
		m_CharacterAssetData.Insert(4, countachCharacter);
		
		BMXCharacterAssetData[] countach2Character = new BMXCharacterAssetData[1];
		countach2Character[0] = new BMXCharacterAssetData();
		countach2Character[0].Path = BMXBikeCharacterPrefabPaths.COUNTACH_2;
		m_CharacterAssetData.Insert(5, countach2Character);
		
		BMXCharacterAssetData[] fordgtCharacter = new BMXCharacterAssetData[1];
		fordgtCharacter[0] = new BMXCharacterAssetData();
		fordgtCharacter[0].Path = BMXBikeCharacterPrefabPaths.FORDGT;
		m_CharacterAssetData.Insert(6, fordgtCharacter);
		
		BMXCharacterAssetData[] fordgt2Character = new BMXCharacterAssetData[1];
		fordgt2Character[0] = new BMXCharacterAssetData();
		fordgt2Character[0].Path = BMXBikeCharacterPrefabPaths.FORDGT2;
		m_CharacterAssetData.Insert(7, fordgt2Character);
		
		
		
		// BIKES -----------------------------------
		BMXCharacterAssetData[] wings1Bikes = new BMXCharacterAssetData[1];
		wings1Bikes[0] = new BMXCharacterAssetData();
		wings1Bikes[0].Path = BMXBikeCharacterPrefabPaths.WINGS1;
		m_BikeAssetData.Insert(0, wings1Bikes);
		// The same array goes into both lists, so bike id n and glider id n resolve to the same
		// entry object.
		m_GliderAssetData.Insert(0, wings1Bikes);
		
		BMXCharacterAssetData[] wings2Bikes = new BMXCharacterAssetData[1];
		wings2Bikes[0] = new BMXCharacterAssetData();
		wings2Bikes[0].Path = BMXBikeCharacterPrefabPaths.WINGS2;
		m_BikeAssetData.Insert(1, wings2Bikes);
		m_GliderAssetData.Insert(1, wings2Bikes);
		
		BMXCharacterAssetData[] wings3Bikes = new BMXCharacterAssetData[1];
		wings3Bikes[0] = new BMXCharacterAssetData();
		wings3Bikes[0].Path = BMXBikeCharacterPrefabPaths.WINGS3;
		m_BikeAssetData.Insert(2, wings3Bikes);
		m_GliderAssetData.Insert(2, wings3Bikes);
		
		BMXCharacterAssetData[] wings4Bikes = new BMXCharacterAssetData[1];
		wings4Bikes[0] = new BMXCharacterAssetData();
		wings4Bikes[0].Path = BMXBikeCharacterPrefabPaths.WINGS4;
		m_BikeAssetData.Insert(3, wings4Bikes);
		m_GliderAssetData.Insert(3, wings4Bikes);
		
		BMXCharacterAssetData[] wings5Bikes = new BMXCharacterAssetData[1];
		wings5Bikes[0] = new BMXCharacterAssetData();
		wings5Bikes[0].Path = BMXBikeCharacterPrefabPaths.WINGS5;
		m_BikeAssetData.Insert(4, wings5Bikes);
		m_GliderAssetData.Insert(4, wings5Bikes);
	}
}
