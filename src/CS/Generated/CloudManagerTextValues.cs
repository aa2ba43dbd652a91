/// <summary>
/// Cloud save prompt strings, held in static fields rather than const, so they can be replaced at
/// runtime.
/// </summary>
public class CloudManagerTextValues
{
	public static string RestoreFromCloud = "Restore From Cloud";
	public static string CloudSaveAvailable = "Cloud Save Available";
	public static string CloudOutOfSynch = "Cloud Out Of Synch";
	public static string WouldYouLikeToUseCloud = "Would You Like To Use Cloud Save Data?";
}
