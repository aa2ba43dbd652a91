// Stand-in for 2D Toolkit (tk2d) UI: buttons, toggle buttons and scrollable areas; the host clicks them through the internal Click hooks.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    internal void Click() { if (OnClick != null) OnClick(); }
}

public class tk2dUIToggleButton : MonoBehaviour
{
    [SerializeField] bool isOn;

    public event Action<tk2dUIToggleButton> OnToggle;

    // As in tk2d, a change through IsOn raises OnToggle; SetOn never does.
    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (value == isOn) return;
            isOn = value;
            if (OnToggle != null) OnToggle(this);
        }
    }
    public void SetOn(bool on) { isOn = on; }

    internal void Click() { IsOn = !isOn; }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField] float contentLength = 2f;
    [SerializeField] float visibleAreaLength = 1f;
    float percent;

    public event Action<tk2dUIScrollableArea> OnScroll;

    public float ContentLength { get { return contentLength; } }
    public float VisibleAreaLength { get { return visibleAreaLength; } }

    // As in tk2d, OnScroll is raised when the value changes.
    public float Value
    {
        get { return percent; }
        set
        {
            value = Mathf.Clamp01(value);
            if (value == percent) return;
            percent = value;
            if (OnScroll != null) OnScroll(this);
        }
    }
    public void SetScrollPercentWithoutEvent(float newScrollPercent) { percent = Mathf.Clamp01(newScrollPercent); }
}
