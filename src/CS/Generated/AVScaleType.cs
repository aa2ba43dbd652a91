/// <summary>
/// Axes to scale along: width, height, both or neither.
/// </summary>
public enum AVScaleType
{
	Width,
	Height,
	Both,
	NoScale
}
