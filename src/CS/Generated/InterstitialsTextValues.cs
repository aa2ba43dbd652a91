/// <summary>
/// Video advert message strings, including no-content and error notices.
/// </summary>
public class InterstitialsTextValues
{
	public static string VideoAdvert = "Video Advert";
	public static string NoContentAvailable = "No Content Available";
	public static string AnErrorHasOccurred = "An Error Has Occurred";
}
