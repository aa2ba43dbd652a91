/*
 * Holds a scaled rectangle that it combines with the parent's on each update; it draws nothing
 * itself and passes its calls on to its children.
 */
using UnityEngine;

public class GUIRectangleControl : GUIControl
{
	protected Texture2D m_DrawTexture;

    public GUIRectangleControl(Rect drawRect, AVScaleType scaleType)
    {
        m_ControlRectangle = ScaleRectByScaleType(drawRect, scaleType);
    }

    public override void OnUpdate(Rect drawRect)
    {
        // Position and size both add the parent's: (10,10,50,50) in (100,0,200,300) gives
        // (110,10,250,350).
        m_DrawRectangle = new Rect(m_ControlRectangle.x + drawRect.x, 
				                    m_ControlRectangle.y + drawRect.y,
                                    m_ControlRectangle.width + drawRect.width, 
				                    m_ControlRectangle.height + drawRect.height);

        base.OnUpdate(drawRect);
    }
	
	public override void OnDraw(Rect drawRect)
	{
		base.OnDraw (drawRect);
	}

}
