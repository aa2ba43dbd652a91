// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenColor, TweenAlpha): they move their value from -> to over duration seconds of game time with the chosen easing, then disable themselves.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public Method method = Method.Linear;
    public float duration = 1f;

    float factor;
    bool forward = true;

    // Where the tween is, from 0 (from) to 1 (to), eased.
    protected abstract void Sample(float f);

    static float Ease(Method m, float t)
    {
        switch (m)
        {
            case Method.EaseIn: return 1f - (float)Math.Cos(t * Math.PI * 0.5);
            case Method.EaseOut: return (float)Math.Sin(t * Math.PI * 0.5);
            case Method.EaseInOut: return t - (float)(Math.Sin(t * Math.PI * 2.0) / (Math.PI * 2.0));
            default: return t;
        }
    }

    void Update()
    {
        factor = duration <= 0f ? (forward ? 1f : 0f) : Mathf.Clamp01(factor + (forward ? Time.deltaTime : -Time.deltaTime) / duration);
        bool done = forward ? factor >= 1f - 1e-5f : factor <= 1e-5f;
        if (done) factor = forward ? 1f : 0f;
        Sample(done ? factor : Ease(method, factor));
        if (done) enabled = false;
    }

    // Back to the start of the current direction, that value applied.
    public void Reset()
    {
        factor = forward ? 0f : 1f;
        Sample(factor);
    }

    // Forward plays towards to, backward towards from; from where it is, or from the far end once it is there.
    public void Play(bool forward)
    {
        this.forward = forward;
        if (forward ? factor >= 1f : factor <= 0f) factor = forward ? 0f : 1f;
        enabled = true;
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.factor = 0f;
        comp.forward = true;
        return comp;
    }

    // The colour of the object's NGUI widget, else of its tk2d sprite, else of its tk2d text mesh.
    protected static Color GetColor(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) return w.color;
        tk2dBaseSprite s = go.GetComponent<tk2dBaseSprite>();
        if (s != null) return s.color;
        tk2dTextMesh t = go.GetComponent<tk2dTextMesh>();
        return t != null ? t.color : Color.white;
    }

    protected static void SetColor(GameObject go, Color c)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        tk2dBaseSprite s = go.GetComponent<tk2dBaseSprite>();
        tk2dTextMesh t = go.GetComponent<tk2dTextMesh>();
        if (w != null) w.color = c;
        else if (s != null) s.color = c;
        else if (t != null) t.color = c;
    }

    // Runs from the start, or with no duration applies to at once and stops.
    protected void Launch()
    {
        if (duration > 0f) { enabled = true; return; }
        Sample(1f);
        enabled = false;
    }
}

// A tween of one value: its from, its to, where it is read and written, and how it is mixed.
public abstract class UITweener<T> : UITweener
{
    public T from, to;

    protected abstract T Value { get; set; }
    protected abstract T Mix(T a, T b, float f);

    protected override void Sample(float f) { Value = f >= 1f ? to : f <= 0f ? from : Mix(from, to, f); }

    protected static TTween Begin<TTween>(GameObject go, float duration, T target) where TTween : UITweener<T>
    {
        TTween comp = Begin<TTween>(go, duration);
        comp.from = comp.Value;
        comp.to = target;
        comp.Launch();
        return comp;
    }
}

public class TweenPosition : UITweener<Vector3>
{
    protected override Vector3 Value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override Vector3 Mix(Vector3 a, Vector3 b, float f) { return Vector3.Lerp(a, b, f); }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin<TweenPosition>(go, duration, pos); }
}

public class TweenScale : UITweener<Vector3>
{
    public TweenScale() { from = to = Vector3.one; }
    protected override Vector3 Value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override Vector3 Mix(Vector3 a, Vector3 b, float f) { return Vector3.Lerp(a, b, f); }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale) { return Begin<TweenScale>(go, duration, scale); }
}

public class TweenRotation : UITweener<Quaternion>
{
    public TweenRotation() { from = to = Quaternion.identity; }
    protected override Quaternion Value { get { return transform.localRotation; } set { transform.localRotation = value; } }
    protected override Quaternion Mix(Quaternion a, Quaternion b, float f) { return Quaternion.Lerp(a, b, f); }
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) { return Begin<TweenRotation>(go, duration, rot); }
}

public class TweenColor : UITweener<Color>
{
    public TweenColor() { from = to = Color.white; }
    protected override Color Value { get { return GetColor(gameObject); } set { SetColor(gameObject, value); } }
    protected override Color Mix(Color a, Color b, float f) { return Color.Lerp(a, b, f); }
    public static TweenColor Begin(GameObject go, float duration, Color color) { return Begin<TweenColor>(go, duration, color); }
}

public class TweenAlpha : UITweener<float>
{
    public TweenAlpha() { from = to = 1f; }
    protected override float Value
    {
        get { return GetColor(gameObject).a; }
        set { Color c = GetColor(gameObject); c.a = value; SetColor(gameObject, c); }
    }
    protected override float Mix(float a, float b, float f) { return Mathf.Lerp(a, b, f); }
    public static TweenAlpha Begin(GameObject go, float duration, float alpha) { return Begin<TweenAlpha>(go, duration, alpha); }
}
