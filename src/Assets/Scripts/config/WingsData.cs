// Each bike's (and its glider's) name, price (negative = gems) and place on the select bar; owned ones are kept through PlayerData.
public class WingsData
{
	private static readonly WingsData[] Bikes =
	{
		new WingsData(BMXCharacterBikeIds.WINGS1, "BMX", 2500),
		new WingsData(BMXCharacterBikeIds.WINGS2, "Chopper", 0),
		new WingsData(BMXCharacterBikeIds.WINGS3, "Racer", 7500),
		new WingsData(BMXCharacterBikeIds.WINGS4, "Monster", -15),
		new WingsData(BMXCharacterBikeIds.WINGS5, "Classic", 0),
	};
	
	public string Name;
	public int Price;
	public int PosOnBar;
	
	private int m_Id;
	
	private WingsData(int id, string name, int price)
	{
		m_Id = id;
		Name = name;
		Price = price;
		PosOnBar = id;
	}
	
	public static WingsData GetDataForID(int id)
	{
		return Bikes[id];
	}
	
	public bool IsEquipped
	{
		get { return PlayerData.BikeSelected == m_Id; }
	}
	
	public bool IsUnlocked
	{
		get { return PlayerData.GetBoolSecure("Bike" + m_Id); }
	}
	
	public void UnlockAndSelect()
	{
		PlayerData.SetBoolSecure("Bike" + m_Id, true);
		PlayerData.BikeSelected = m_Id;
		PlayerData.GliderSelected = m_Id;
	}
}
