/*
 * Draws one texture, a plain Texture2D or a SmartTexture2D wrapper, placed in its parent rectangle
 * by the anchor, with optional transparency. The four constructors differ only in texture kind and
 * whether an anchor is given. Each one scales the design rectangle and places it once. OnUpdate
 * moves the control only when the parent rectangle changes. OnDraw skips the texture when it lies
 * horizontally outside the rectangle it is given.
 */
using UnityEngine;

public class GUITextureControl : GUIControl
{
    /// <summary>
    /// Drawn when non-null; if DrawTex is also set, both draw over the same rectangle.
    /// </summary>
    public Texture2D DrawTexture;
    public SmartTexture2D DrawTex;

    private Rect m_PreviousDrawRect;

    /// <summary>
    /// Opacity from 0 to 1; any value other than exactly 1 tints GUI.color for the draw.
    /// </summary>
    public float Alpha = 1f;

    public GUITextureControl(Texture2D tex, Rect drawRect, AVScaleType scaleType)
    {
        DrawTexture = tex;
        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);

        // Anchor still has its default zero value here, so the texture sits at the parent's
        // top-left plus its scaled offset.
        m_DrawRectangle = new Rect((drawRect.x + (drawRect.width - m_ControlRectangle.width) * Anchor.x) + m_ControlRectangle.x,
                                    (drawRect.y + (drawRect.height - m_ControlRectangle.height) * Anchor.y) + m_ControlRectangle.y,
                                     m_ControlRectangle.width, m_ControlRectangle.height);
    }

    public GUITextureControl(Texture2D tex, Rect drawRect, AVScaleType scaleType, Vector2 anchor)
    {
        DrawTexture = tex;
        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);
        // Set before the placement below, which reads the field.
        Anchor = anchor;

        m_DrawRectangle = new Rect((drawRect.x + (drawRect.width - m_ControlRectangle.width) * Anchor.x) + m_ControlRectangle.x,
                                    (drawRect.y + (drawRect.height - m_ControlRectangle.height) * Anchor.y) + m_ControlRectangle.y,
                                     m_ControlRectangle.width, m_ControlRectangle.height);
    }
	
	public GUITextureControl(SmartTexture2D tex, Rect drawRect, AVScaleType scaleType)
    {
        DrawTex = tex;
        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);

        m_DrawRectangle = new Rect((drawRect.x + (drawRect.width - m_ControlRectangle.width) * Anchor.x) + m_ControlRectangle.x,
                                    (drawRect.y + (drawRect.height - m_ControlRectangle.height) * Anchor.y) + m_ControlRectangle.y,
                                     m_ControlRectangle.width, m_ControlRectangle.height);
    }

    public GUITextureControl(SmartTexture2D tex, Rect drawRect, AVScaleType scaleType, Vector2 anchor)
    {
        DrawTex = tex;
        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);
        Anchor = anchor;

        m_DrawRectangle = new Rect((drawRect.x + (drawRect.width - m_ControlRectangle.width) * Anchor.x) + m_ControlRectangle.x,
                                    (drawRect.y + (drawRect.height - m_ControlRectangle.height) * Anchor.y) + m_ControlRectangle.y,
                                     m_ControlRectangle.width, m_ControlRectangle.height);
    }

    public override void OnUpdate(Rect drawRect)
    {
        OnUpdate(drawRect, Anchor);
    }

    public override void OnUpdate(Rect drawRect, Vector2 anchor)
    {
        // Runs whether or not the control is active, and moves only x and y; the size stays as set
        // at construction.
        if (m_PreviousDrawRect != drawRect)
        {
            m_PreviousDrawRect = drawRect;
            m_DrawRectangle.x = drawRect.x + (drawRect.width - m_ControlRectangle.width) * anchor.x + m_ControlRectangle.x;
            m_DrawRectangle.y = drawRect.y + (drawRect.height - m_ControlRectangle.height) * anchor.y + m_ControlRectangle.y;
        }
        base.OnUpdate(m_DrawRectangle, anchor);
    }

    public override void OnDraw(Rect drawRect)
    {
        if (Active)
        {
            if (DrawTexture != null &&              //only draw if texture exists, and within the scrollview range
                m_DrawRectangle.x + m_DrawRectangle.width > drawRect.x &&
                m_DrawRectangle.x < drawRect.x + drawRect.width)
            {
                if (Alpha != 1.0f)
                {
                    // GUI.color is global GUI state, so it is set back to white right after the
                    // draw so later controls are not faded.
                    GUI.color = new Color(1f, 1f, 1f, Alpha);
                    GUI.DrawTexture(m_DrawRectangle, DrawTexture);
                    GUI.color = Color.white;
                }
                else
                {
                    GUI.DrawTexture(m_DrawRectangle, DrawTexture);
                }
            }

            // When both textures are set, the wrapper texture draws on top of DrawTexture.
            if (DrawTex != null &&              //only draw if texture exists, and within the scrollview range
                m_DrawRectangle.x + m_DrawRectangle.width > drawRect.x &&
                m_DrawRectangle.x < drawRect.x + drawRect.width)
            {
                if (Alpha != 1.0f)
                {
                    GUI.color = new Color(1f, 1f, 1f, Alpha);
                    GUI.DrawTexture(m_DrawRectangle, DrawTex.Texture);
                    GUI.color = Color.white;
                }
                else
                {
                    GUI.DrawTexture(m_DrawRectangle, DrawTex.Texture);
                }
            }
        }
        // Children are drawn with the same visible range this control received.
        base.OnDraw(drawRect);
    }
}
