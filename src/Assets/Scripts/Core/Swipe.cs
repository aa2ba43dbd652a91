// A swipe on the touch screen, by its main direction.
public class Swipe
{
    public enum SwipeDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
