// Each character's name, price per costume (negative = gems) and place on the select bar; owned costumes are kept through PlayerData.
public class CharacterData
{
	/// <summary>
	/// GetDataForID indexes this array by id, so an entry is found by its position, not by the id
	/// it was built with.
	/// </summary>
	private static readonly CharacterData[] Characters =
	{
		new CharacterData(BMXCharacterBikeIds.BELAIR, "Johnny", 0),
		new CharacterData(BMXCharacterBikeIds.BUGGY, "Corey", 5000),
		new CharacterData(BMXCharacterBikeIds.BUGGY_2, "Bubbles", 10000),
		new CharacterData(BMXCharacterBikeIds.CORVETTE, "Grey Skull", 25000),
		new CharacterData(BMXCharacterBikeIds.COUNTACH, "Erica", 0),
		new CharacterData(BMXCharacterBikeIds.COUNTACH_2, "Diva", -20),
		new CharacterData(BMXCharacterBikeIds.FORDGT, "Chimpizza", 40000),
		new CharacterData(BMXCharacterBikeIds.FORDGT_2, "Santa", -50),
	};
	
	public string Name;
	/// <summary>
	/// One price per costume, and its length is the costume count that IsUnlocked accepts. Each
	/// entry here has a single costume.
	/// </summary>
	public int[] Price;
	public int PosOnBar;
	
	private int m_Id;
	
	private CharacterData(int id, string name, params int[] price)
	{
		m_Id = id;
		Name = name;
		Price = price;
		PosOnBar = id;
	}
	
	public static CharacterData GetDataForID(int id)
	{
		return Characters[id];
	}
	
	public bool IsEquipped(int costume)
	{
		return PlayerData.CharacterSelected == m_Id && PlayerData.CharacterCostumeSelected == costume;
	}
	
	public bool IsUnlocked(int costume)
	{
		// Costumes out of range count as locked without reading storage.
		return costume >= 0 && costume < Price.Length && PlayerData.GetBoolSecure(UnlockKey(costume));
	}
	
	public void UnlockAndSelect(int costume)
	{
		PlayerData.SetBoolSecure(UnlockKey(costume), true);
		// Selecting sets both the character and the costume, which are the two values IsEquipped
		// compares.
		PlayerData.CharacterSelected = m_Id;
		PlayerData.CharacterCostumeSelected = costume;
	}
	
	private string UnlockKey(int costume)
	{
		// Id 3 with costume 0 gives the key "Character3Costume0".
		return "Character" + m_Id + "Costume" + costume;
	}
}
