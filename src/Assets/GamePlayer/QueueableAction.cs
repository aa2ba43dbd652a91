// An action the player asked for while it couldn't happen yet, kept for a moment.
public class QueueableAction
{
    public enum QueueableActionType
    {
        JUMP
    }

    public QueueableActionType Type;
    public float TimeOfArrival;
}
