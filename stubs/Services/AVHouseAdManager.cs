// Stand-in for the house-ad service (AVHouseAdManager): fetches nothing; every slot is empty.
public class AVHouseAdManager
{
    static AVHouseAdManager s_Instance;
    public static AVHouseAdManager Instance { get { return s_Instance ?? (s_Instance = new AVHouseAdManager()); } }

    public void GetXMLFromServer(bool force) { }
    public AVHouseAd GetAdFromSlot(string slotName) { return null; }
}
