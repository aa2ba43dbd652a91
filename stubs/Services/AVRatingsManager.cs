// Stand-in for the ratings prompt (AVRatingsManager): asks for no rating; tells the app's version.
public class AVRatingsManager
{
    static AVRatingsManager s_Manager;
    public static AVRatingsManager Manager { get { return s_Manager ?? (s_Manager = new AVRatingsManager()); } }

    public string GetVersion() { return CurrentBundleVersion.version; }
}
