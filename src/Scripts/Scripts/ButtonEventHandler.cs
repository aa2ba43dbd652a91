using System;
using UnityEngine;

// A touch button: tells its listeners when the finger lifts inside it.
public class ButtonEventHandler : MonoBehaviour
{
    public event BtnEventHandle onTouchUpInside;

    public void OnTouchUpInside()
    {
        if (onTouchUpInside != null)
        {
            onTouchUpInside(this, EventArgs.Empty);
        }
    }
}
