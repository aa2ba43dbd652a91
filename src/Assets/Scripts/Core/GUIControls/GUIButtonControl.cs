/*
 * Draws a clickable text button in the GUI control tree and animates its size. The constructor
 * scales the design rectangle and places it inside the parent by the anchor. Each OnUpdate either
 * pulses the scale between 0.85 and 1 or bounces it up to full size, then follows the parent.
 * OnDraw shrinks the rectangle about its centre by the current scale, flags hover, and runs the
 * click callback.
 */
using UnityEngine;

public class GUIButtonControl : GUIControl
{
    /// <summary>
    /// Must be non-null, since OnDraw invokes it directly on a click.
    /// </summary>
    private GUIButtonFunction m_ButtonFunction;

    private GUIStyle m_ButtonStyle;
    private string m_ButtonText;

    private Rect scaledRect;

    public bool Animated = true;

    public bool Pulsing;
    private bool PulseUp = false;

    private float m_CurrentScale = 1f;
    private float m_BounceVelocity = 1f;

    public GUIButtonControl(GUIStyle style, string text, Rect drawRect, GUIButtonFunction clickFunc, AVScaleType scaleType)
    {
        m_ButtonStyle = style;
        m_ButtonText = text;
        m_ButtonFunction = clickFunc;

        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);

        // Anchor still has its default zero value here, so the button sits at the parent's
        // top-left plus its scaled offset.
        m_DrawRectangle = new Rect(drawRect.x + (drawRect.width - m_ControlRectangle.width) * Anchor.x + m_ControlRectangle.x,
                                     drawRect.y + (drawRect.height - m_ControlRectangle.height) * Anchor.y + m_ControlRectangle.y,
                                     m_ControlRectangle.width, m_ControlRectangle.height);
    }

    public GUIButtonControl(GUIStyle style, string text, Rect drawRect, GUIButtonFunction clickFunc, AVScaleType scaleType, Vector2 anchor)
    {
        m_ButtonStyle = style;
        m_ButtonText = text;
        m_ButtonFunction = clickFunc;

        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);
        // Set before the placement below, which reads the field.
        Anchor = anchor;

        m_DrawRectangle = new Rect(drawRect.x + (drawRect.width - m_ControlRectangle.width) * Anchor.x + m_ControlRectangle.x,
                                     drawRect.y + (drawRect.height - m_ControlRectangle.height) * Anchor.y + m_ControlRectangle.y,
                                     m_ControlRectangle.width, m_ControlRectangle.height);
    }

    public override void OnUpdate(Rect drawRect)
    {
        OnUpdate(drawRect, Anchor);
    }

    public override void OnUpdate(Rect drawRect, Vector2 anchor)
    {
        if (!Active)
            return;

        // Pulse: the scale moves 0.3 per second between 0.85 and 1, so each half cycle takes about
        // 0.5 s.
        if(Pulsing)
        {
            if(PulseUp)
            {
                if(m_CurrentScale >= 1.0f)
                {
                    PulseUp = false;
                    m_CurrentScale = 1.0f;
                }
                else
                {
                    m_CurrentScale += 0.300f * Time.deltaTime;
                }
            }
            else
            {
                if(m_CurrentScale <= .85f)
                {
                    PulseUp = true;
                    m_CurrentScale = 0.85f;
                }
                else
                {
                    m_CurrentScale -= 0.300f * Time.deltaTime;
                }
            }
        }
        else
        {
            // Bounce: the velocity gains ScaleGravity per update, not per second, so from scale 0
            // after activation the button grows until it reaches 1.
            m_BounceVelocity += ScaleGravity;
            m_CurrentScale += m_BounceVelocity * Time.deltaTime;

            if (m_CurrentScale >= 1.0f)
            {
                m_CurrentScale = 1.0f;
                // An overshoot is clamped and the velocity reversed at half strength, so each
                // bounce is smaller than the last.
                m_BounceVelocity *= -0.5f;
            }
        }
        

        m_DrawRectangle.x = drawRect.x + (drawRect.width - m_ControlRectangle.width) * anchor.x + m_ControlRectangle.x;
        m_DrawRectangle.y = drawRect.y + (drawRect.height - m_ControlRectangle.height) * anchor.y + m_ControlRectangle.y;

        base.OnUpdate(m_DrawRectangle, anchor);
    }

    protected override void OnActivated()
    {
        // Restarts the grow-in from zero size each time Active is set true, unless the button is
        // pulsing.
        if (Animated && Active && !Pulsing)
        {
            m_CurrentScale = 0f;
            m_BounceVelocity = 1f;
        }
    }

    public override void OnDraw(Rect drawRect)
    {
        if (Active)
        {
            // Scales about the centre: a width of 200 at scale 0.5 becomes 100, and x shifts right
            // by 50.
            scaledRect = m_DrawRectangle;
            scaledRect.width *= m_CurrentScale;
            scaledRect.height *= m_CurrentScale;
            scaledRect.x += (m_DrawRectangle.width - scaledRect.width) / 2.0f;
            scaledRect.y += (m_DrawRectangle.height - scaledRect.height) / 2.0f;

            // Mouse y counts from the bottom of the screen and GUI y from the top, so y is flipped
            // against Screen.height.
            if (scaledRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                GUIControl.IsMouseOverLink = true;
            }

            if (GUI.Button(scaledRect, m_ButtonText, m_ButtonStyle))
            {
                m_ButtonFunction.Invoke();
            }
        }

        base.OnDraw(drawRect);
    }
}
