/// <summary>
/// Posting failure message strings, held in replaceable static fields.
/// </summary>
public class FacebookTextValues
{
	public static string Failed = "Failed";
	public static string FailedToPost = "Failed To Post";
}
