public class ObstacleManager
{
    // How many tiles in a row are checked against the level limits.
    public enum StopperStrategy
    {
        Tiles = 6
    }
}
