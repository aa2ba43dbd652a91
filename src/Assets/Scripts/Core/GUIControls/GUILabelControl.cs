/*
 * Draws a text label placed inside its parent rectangle by the anchor. The position is recomputed
 * only when the parent rectangle changes. The label is skipped when it lies horizontally outside
 * the rectangle given to OnDraw, as a scroll view passes.
 */
using UnityEngine;

public class GUILabelControl : GUIControl
{
    public string DrawText;
    protected GUIStyle m_DrawStyle;

    private Rect m_PreviousDrawRect;

    public GUILabelControl(string text, Rect drawRect, GUIStyle style, AVScaleType scaleType)
    {
        DrawText = text;
        m_DrawStyle = style;

        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);

        m_DrawRectangle = new Rect((drawRect.x + (drawRect.width - m_ControlRectangle.width)*Anchor.x) + m_ControlRectangle.x,
                                    (drawRect.y + (drawRect.height - m_ControlRectangle.height)*Anchor.y) + m_ControlRectangle.y, 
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

        // The cache is keyed on the parent rectangle only, so a changed anchor alone does not move
        // the label.
        if (m_PreviousDrawRect != drawRect)
        {
            m_PreviousDrawRect = drawRect;
            m_DrawRectangle = new Rect(drawRect.x + (drawRect.width - m_ControlRectangle.width) * anchor.x + m_ControlRectangle.x,
                                            drawRect.y + (drawRect.height - m_ControlRectangle.height) * anchor.y + m_ControlRectangle.y,
                                             m_ControlRectangle.width, m_ControlRectangle.height);
        }
            

        // Children are placed relative to this label's rectangle.
        base.OnUpdate(m_DrawRectangle, anchor);
    }

    public override void OnDraw(Rect drawRect)
    {
        if (!Active)
            return;

        // Only horizontal overlap is tested.
        if (m_DrawRectangle.x + m_DrawRectangle.width > drawRect.x &&
            m_DrawRectangle.x < drawRect.x + drawRect.width)
        {
            GUI.Label(m_DrawRectangle, DrawText, m_DrawStyle);
        }
        
        base.OnDraw(drawRect);
    }
}
