// Stand-in for an in-app purchase item (AVInAppID): product id, display text, store price ("": the store sends none) and its bought event, which the unpaid store never raises.
public class AVInAppID
{
    public AVInAppID(string productId, string display) { ProductId = productId; Display = display; }

    public string ProductId { get; private set; }
    public string Display { get; private set; }
    public string Price { get; } = "";
    public event InAppBoughtFunction OnBought;
}
