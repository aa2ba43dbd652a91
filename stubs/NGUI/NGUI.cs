// Stand-in for NGUI: the root, panels, widgets (labels and sprites keep their text, colour and fill), NGUITools and BetterList.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

/// <summary>
/// This panel holds and draws nothing, while NGUI's UIPanel gathers and draws its widgets.
/// </summary>
public class UIPanel : MonoBehaviour { }

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text { get { return mText ?? ""; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget { }

public class UITiledSprite : UIWidget { }

public class UIFilledSprite : UIWidget
{
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class BetterList<T>
{
    readonly List<T> items = new List<T>();

    public void Clear() { items.Clear(); }
}
