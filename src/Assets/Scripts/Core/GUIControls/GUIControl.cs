/*
 * Base node of a tree of immediate-mode GUI controls. A parent forwards OnUpdate and OnDraw to
 * each child in Children, and SetActiveRecursively pushes the active flag down the tree.
 * Subclasses override these hooks to position themselves and draw with Unity's GUI calls. They use
 * ScaleRectByScaleType to turn design rectangles into screen sizes.
 */
using System.Collections.Generic;

using UnityEngine;

public class GUIControl
{
    protected const float ScaleSpeed = 5f;
    protected const float ScaleDefaultVelocity = 1f;

    protected const float ScaleGravity = .40f;

    public static bool IsMouseOverLink = false;
    
    public List<GUIControl> Children = new List<GUIControl>();

    private bool _Active = true;     //is this Control and all of its children enabled and updating
    public bool Active
    {
        get
        {
            return _Active;
        }
        set
        {
            // OnActivated runs on every assignment of true, even if the control is already active,
            // which restarts subclass animations.
            _Active = value;
            if (value)
                OnActivated();
        }
    }

    protected Rect m_DrawRectangle;
    protected Rect m_ControlRectangle;

    public Vector2 Anchor;

    /// <summary>
    /// The count and index are instance fields shared by the three loops. OnDraw reuses the count
    /// stored by the last OnUpdate or SetActiveRecursively.
    /// </summary>
    private int m_ChildrenCount;
    private int i;


    public GUIControl()
    {
    }

    public GUIControl AddChild(GUIControl child)
    {
        Children.Add(child);
        
        return child;
    }

    public virtual void OnUpdate(Rect drawRect)
    {
        OnUpdate(drawRect, Vector2.zero);
    }

    public virtual void OnUpdate(Rect drawRect, Vector2 anchor)
    {
        m_ChildrenCount = Children.Count;
        i = 0;

        while (i < m_ChildrenCount)
        {
            // Children get the one-argument call, so each one uses its own stored anchor rather
            // than the anchor passed here.
            Children[i].OnUpdate(drawRect);
            i++;
        }
    }

    public virtual void OnDraw(Rect drawRect)
    {
        i = 0;
        while (i < m_ChildrenCount)
        {
            Children[i].OnDraw(drawRect);
            i++;
        }
    }

    public void SetActiveRecursively(bool flag)
    {
        Active = flag;

        m_ChildrenCount = Children.Count;
        i = 0;

        while (i < m_ChildrenCount)
        {
            Children[i].SetActiveRecursively(flag);
            i++;
        }
    }

    protected virtual void OnActivated() { }

    /// <summary>
    /// Width or Height scales all four values by one multiplier, which keeps the aspect ratio. Both
    /// scales x and width by the width multiplier, and y and height by the height multiplier. For
    /// example, Width with multiplier 2 turns (10,20,100,50) into (20,40,200,100).
    /// </summary>
    protected Rect ScaleRectByScaleType(Rect src, AVScaleType scaleType)
    {
        Rect scaled;

        switch(scaleType)
        {
            case AVScaleType.Width:
                scaled = new Rect(src.x * DrawingSettings.WidthMultiplier, src.y * DrawingSettings.WidthMultiplier, src.width * DrawingSettings.WidthMultiplier, src.height * DrawingSettings.WidthMultiplier);
                break;
            case AVScaleType.Height:
                scaled = new Rect(src.x * DrawingSettings.HeightMultiplier, src.y * DrawingSettings.HeightMultiplier, src.width * DrawingSettings.HeightMultiplier, src.height * DrawingSettings.HeightMultiplier);
                break;
            case AVScaleType.Both:
                scaled = new Rect(src.x * DrawingSettings.WidthMultiplier, src.y * DrawingSettings.HeightMultiplier, src.width * DrawingSettings.WidthMultiplier, src.height * DrawingSettings.HeightMultiplier);
                break;
            default:
                scaled = src;
                break;
        }

        return scaled;
    }
}
