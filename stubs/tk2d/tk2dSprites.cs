// Stand-in for 2D Toolkit (tk2d) sprites, text meshes and sprite animation: they keep their colour, scale and text; a clip plays in game time and reports its end.
using System;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;

    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    // The local bounds of a unit quad at the sprite's scale.
    public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(_scale.x), Mathf.Abs(_scale.y), 0f)); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] Rect _clipRect = new Rect(0f, 0f, 1f, 1f);

    public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; } }
}

public class tk2dTextMesh : MonoBehaviour
{
    const float GlyphWidth = 0.5f, LineHeight = 1f;

    [SerializeField] string _text = "";
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;

    public string text { get { return _text ?? ""; } set { _text = value ?? ""; } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    // Every glyph has the same width; anchored at the lower left as tk2d's default.
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        int longest = 0, lines = 1, run = 0;
        foreach (char c in str ?? "")
        {
            if (c == '\n') { lines++; run = 0; } else if (++run > longest) longest = run;
        }
        Vector3 size = new Vector3(longest * GlyphWidth * Mathf.Abs(_scale.x), lines * LineHeight * Mathf.Abs(_scale.y), 0f);
        return new Bounds(size * 0.5f, size);
    }
}

[Serializable]
public class tk2dSpriteAnimationFrame { }

[Serializable]
public class tk2dSpriteAnimationClip
{
    public tk2dSpriteAnimationFrame[] frames = NewFrames(30);

    static tk2dSpriteAnimationFrame[] NewFrames(int count)
    {
        tk2dSpriteAnimationFrame[] f = new tk2dSpriteAnimationFrame[count];
        for (int i = 0; i < count; i++) f[i] = new tk2dSpriteAnimationFrame();
        return f;
    }
}

// Plays its one clip once: after frames.Length frames at ClipFps (counted in unpaused game time) it stops and raises AnimationCompleted.
public class tk2dSpriteAnimator : MonoBehaviour
{
    const float DefaultFps = 30f;

    readonly tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
    float clipFps = DefaultFps;
    double clipTime;
    bool playing, paused;

    [NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    public tk2dSpriteAnimationClip CurrentClip { get { return clip; } }
    // As in tk2d, Play sets the clip's own rate; a rate set while playing applies from then on.
    public float ClipFps { get { return clipFps; } set { clipFps = value > 0f ? value : DefaultFps; } }
    public bool Paused { get { return paused; } }

    public void Play() { playing = true; clipTime = 0; clipFps = DefaultFps; }
    public void Pause() { paused = true; }
    public void Resume() { paused = false; }
    public void StopAndResetFrame() { playing = false; clipTime = 0; }

    void Update()
    {
        if (!playing || paused) return;
        clipTime += (double)Time.deltaTime * clipFps;
        if (clipTime < clip.frames.Length - 1e-4) return;
        playing = false;
        if (AnimationCompleted != null) AnimationCompleted(this, clip);
    }
}
