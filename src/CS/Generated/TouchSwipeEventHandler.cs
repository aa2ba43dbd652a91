/// <summary>
/// Callback for a swipe, given the sender and the Swipe.SwipeDirection.
/// </summary>
public delegate void TouchSwipeEventHandler(object sender, Swipe.SwipeDirection s);
