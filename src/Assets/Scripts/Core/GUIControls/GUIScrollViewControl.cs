/*
 * Vertical scroll area driven by touch with inertia. The constructor subscribes to the input
 * manager's touch events. While the game is on the statistics menu, each touch move shifts
 * ScrollPosition directly and records a velocity. Each OnUpdate repositions the view, clamps the
 * scroll offset to the content range and, after the finger lifts, decays and applies that
 * velocity. OnDraw wraps the children in Unity's scroll view.
 */
using UnityEngine;

public class GUIScrollViewControl : GUIControl
{
    /// <summary>
    /// Largest step, in pixels, that a single touch move may apply.
    /// </summary>
    private const float MaxScrollAmount = 50f;
    private const float TouchMultiplier = 1.5f;
    private const float DeadZone = 1f;
    /// <summary>
    /// Velocity lost per second while coasting; a step at the 50 px cap stops after about 1.2
    /// seconds.
    /// </summary>
    private const float ScrollGravity = 40f;

    private const float inertiaDuration = .50f;

    public Vector2 ScrollPosition;
    public Rect ViewRect;
    private bool m_IsTouching = false;
    private float m_CurrentScrollVelocity;

    public GUIScrollViewControl(Rect drawRect, Rect viewRect, AVScaleType scaleType)
    {
        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);
        ViewRect = ScaleRectByScaleType(viewRect, scaleType);

        //input manager singletone used for updating touches
        InputManager inputManager = InputManager.Instance;
        inputManager.TouchMoved += OnTouchMoved;
        inputManager.TouchEnded += OnTouchEnded;
        inputManager.TouchBegin += OnTouchBegin;
    }

    public override void OnUpdate(Rect drawRect)
    {
        //update using the current anchor
        OnUpdate(drawRect, Anchor);
    }

    public override void OnUpdate(Rect drawRect, Vector2 anchor)
    {
        if (!Active)
            return;

        m_DrawRectangle.x = drawRect.x + (drawRect.width - m_ControlRectangle.width) * anchor.x + m_ControlRectangle.x;
        m_DrawRectangle.y = drawRect.y + (drawRect.height - m_ControlRectangle.height) * anchor.y + m_ControlRectangle.y;
        m_DrawRectangle.width = m_ControlRectangle.width;
        m_DrawRectangle.height = m_ControlRectangle.height;

        UpdateTouchInput();
        base.OnUpdate(drawRect, anchor);
    }

    public override void OnDraw(Rect drawRect)
    {
        // BeginScrollView can return a changed offset from the scrollbars or the wheel; it is
        // stored so the next clamp sees it.
        ScrollPosition = GUI.BeginScrollView(m_DrawRectangle, ScrollPosition, ViewRect);
        base.OnDraw(m_DrawRectangle);
        GUI.EndScrollView();
    }

    public bool IsScrollAtTop()
    {
        if (ScrollPosition.y <= 0)
            return true;

        return false;
    }
    public bool IsScrollAtBottom()
    {
        // For example, content 1000 tall in a 400-tall view is at the bottom from an offset of
        // 600.
        if (ScrollPosition.y >= ViewRect.height - m_DrawRectangle.height)
            return true;

        return false;
    }


    #region EventHandlers
    private void OnTouchBegin(object sender, Touch t)
    {
        m_CurrentScrollVelocity = 0f;

        m_IsTouching = true;
    }

    private void OnTouchMoved(object sender, Touch t)
    {
        // Touch moves in other game states are ignored, although OnTouchBegin still resets the
        // velocity.
        if (GameData.GameState == GameState.MenuStatistics)
        {
            m_IsTouching = true;
            //calculate how far the touch should scroll
            //account for FPS changes
            float fpsScaler = 1.0f;

            // Rescales the delta from the touch's frame time to the current frame: 10 px over 0.02
            // s in a 0.01 s frame becomes 5 px, then 7.5 px after TouchMultiplier.
            if (t.deltaTime > 0)
                fpsScaler = Time.deltaTime / t.deltaTime;


            float yScroll = t.deltaPosition.y * fpsScaler * TouchMultiplier;


            //make sure that its not too fast
            if (yScroll < -MaxScrollAmount)
                yScroll = -MaxScrollAmount;
            if (yScroll > MaxScrollAmount)
                yScroll = MaxScrollAmount;

            ScrollPosition.y += yScroll;
            // The last clamped step becomes the coasting velocity once the touch ends.
            m_CurrentScrollVelocity = yScroll;
        }
    }


    private void OnTouchEnded(object sender, Touch t)
    {

        if (GameData.GameState == GameState.MenuStatistics)
        {
            m_IsTouching = false;
        }
    }
    #endregion

  

    private void UpdateTouchInput()
    {
        ScrollPosition.x = 0f;

        if (ScrollPosition.y < 0f)
            ScrollPosition.y = 0f;

        // When the content is shorter than the view, this limit is negative and overrides the zero
        // clamp above.
        if (ScrollPosition.y > ViewRect.height - m_DrawRectangle.height)
            ScrollPosition.y = ViewRect.height - m_DrawRectangle.height;

        if (float.IsNaN(ScrollPosition.y))
            ScrollPosition = new Vector2();

        // Small leftover velocities are zeroed so coasting ends.
        if (m_CurrentScrollVelocity >= -DeadZone && m_CurrentScrollVelocity <= DeadZone)
            m_CurrentScrollVelocity = 0;

        if (!m_IsTouching)
        {

            // Gravity pulls the velocity toward zero from either side and snaps it to zero rather
            // than letting it cross the dead zone.
            if (m_CurrentScrollVelocity < -DeadZone)
            {
                m_CurrentScrollVelocity += ScrollGravity * Time.deltaTime;
                if (m_CurrentScrollVelocity > -DeadZone)
                    m_CurrentScrollVelocity = 0;
            }
            if (m_CurrentScrollVelocity > DeadZone)
            {
                m_CurrentScrollVelocity -= ScrollGravity * Time.deltaTime;
                if (m_CurrentScrollVelocity < DeadZone)
                    m_CurrentScrollVelocity = 0;
            }

            // The velocity is in pixels per update and is added once per call.
            ScrollPosition.y += m_CurrentScrollVelocity;
        }
    }
}
