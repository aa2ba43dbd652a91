/// <summary>
/// Purchase dialog strings. The {0} placeholders take an item name through string.Format, e.g.
/// "Purchase Of Coins Was Successful".
/// </summary>
public class InAppTextValues
{
	public static string InAppPurchases = "In App Purchases";
	public static string PurchaseOf_WasSuccessful = "Purchase Of {0} Was Successful";
	public static string PurchaseAlreadyOwnedWouldYouLikeToRestore = "Purchase Already Owned Would You Like To Restore?";
	public static string PurhcaseOf_WasUnsuccessful = "Purchase Of {0} Was Unsuccessful";
	public static string PurchaseAlreadyOwned = "Purchase Already Owned";
}
