/*
 * Follows only the touch with finger id 0 and tracks its start point, its start time and whether
 * it has swiped. A move past the swipe distance raises one swipe per touch, both as an event and
 * into a queue that callers drain with SwipeDataAvailable and GetSwipeData. A short touch that
 * never swiped becomes a tap, and a tap soon after the previous one becomes a double tap instead.
 */
using System.Collections.Generic;
using UnityEngine;

// Turns the touches of the screen (or the mouse) into the game's gestures: swipes, taps and double taps.
public class InputManager : MonoBehaviour
{
    // A finger that moved this far (in pixels) has swiped; one lifted before, in a short time, has tapped.
    private const float SwipeDistance = 50f;
    /// <summary>
    /// Seconds from touch start to lift for a tap. The double tap window is measured between the
    /// two taps' lift times.
    /// </summary>
    private const float TapTime = 0.3f;
    private const float DoubleTapTime = 0.35f;

    public static InputManager Instance;

    public event TouchSwipeEventHandler TouchSwipe;
    public event TouchTapEventHandler TouchTap;
    public event TouchDoubleTapEventHandler TouchDoubleTap;
    public event TouchBeginEventHandler TouchBegin;
    public event TouchMovedEventHandler TouchMoved;
    public event TouchEndedEventHandler TouchEnded;

    private Queue<Swipe.SwipeDirection> m_SwipeData = new Queue<Swipe.SwipeDirection>();
    private Vector2 m_StartPosition;
    private float m_StartTime;
    private bool m_Swiped;
    /// <summary>
    /// -1 means there is no earlier tap to pair with.
    /// </summary>
    private float m_LastTapTime = -1f;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == 0)
            {
                OnTouch(touch);
            }
        }
    }

    private void OnTouch(Touch touch)
    {
        switch (touch.phase)
        {
            case TouchPhase.Began:
                m_StartPosition = touch.position;
                m_StartTime = Time.time;
                m_Swiped = false;
                if (TouchBegin != null) TouchBegin(this, touch);
                break;
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                if (TouchMoved != null) TouchMoved(this, touch);
                CheckSwipe(touch.position);
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                // Checked again on lift so a flick that ends between frames still counts as a
                // swipe, and checked before the tap test so the swipe blocks the tap.
                CheckSwipe(touch.position);
                if (TouchEnded != null) TouchEnded(this, touch);
                if (!m_Swiped && Time.time - m_StartTime <= TapTime)
                {
                    OnTap(touch);
                }
                break;
        }
    }

    // One swipe per touch, in the direction it moved most.
    private void CheckSwipe(Vector2 position)
    {
        if (m_Swiped)
        {
            return;
        }
        Vector2 delta = new Vector2(position.x - m_StartPosition.x, position.y - m_StartPosition.y);
        if (Mathf.Abs(delta.x) < SwipeDistance && Mathf.Abs(delta.y) < SwipeDistance)
        {
            return;
        }
        m_Swiped = true;
        Swipe.SwipeDirection direction;
        // The strict comparison sends ties to the vertical axis: a move of (60, 60) is Up, while
        // (60, -30) is Right.
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            direction = delta.x < 0 ? Swipe.SwipeDirection.Left : Swipe.SwipeDirection.Right;
        }
        else
        {
            direction = delta.y < 0 ? Swipe.SwipeDirection.Down : Swipe.SwipeDirection.Up;
        }
        m_SwipeData.Enqueue(direction);
        // The swipe stays queued even when the event is handled, until GetSwipeData or
        // ClearSwipeData removes it.
        if (TouchSwipe != null) TouchSwipe(this, direction);
    }

    private void OnTap(Touch touch)
    {
        if (m_LastTapTime >= 0f && Time.time - m_LastTapTime <= DoubleTapTime)
        {
            // Resetting makes a third quick tap a single tap again rather than another double tap.
            m_LastTapTime = -1f;
            if (TouchDoubleTap != null) TouchDoubleTap(this, touch);
            return;
        }
        m_LastTapTime = Time.time;
        if (TouchTap != null) TouchTap(this, touch);
    }

    public int SwipeDataAvailable()
    {
        return m_SwipeData.Count;
    }

    public Swipe.SwipeDirection GetSwipeData()
    {
        // Dequeue throws on an empty queue, so check SwipeDataAvailable first.
        return m_SwipeData.Dequeue();
    }

    public void ClearSwipeData()
    {
        m_SwipeData.Clear();
    }
}
