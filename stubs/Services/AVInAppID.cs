// Stand-in for an in-app purchase item (AVInAppID): product id, display text, store price ("" until prices arrive) and its bought event, which the unpaid store never raises.
public class AVInAppID {
    public AVInAppID(string productId, string display) { ProductId = productId; Display = display; }

    public string ProductId { get; private set; }
    public string Display { get; private set; }
    public string Price { get; internal set; } = "";
    public event InAppBoughtFunction OnBought;

    public override string ToString() { return ProductId; }
}
