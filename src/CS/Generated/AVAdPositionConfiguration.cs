/// <summary>
/// Position bits are top 1, bottom 2, left 4, right 8 and center 16; corners combine two, e.g.
/// BottomLeft 6 = 2|4.
/// </summary>
public enum AVAdPositionConfiguration
{
	eAdConfigTop = 1,
	eAdConfigBottom = 2,
	eAdConfigLeft = 4,
	eAdConfigRight = 8,
	eAdConfigCenter = 16,
	eAdConfigBottomLeft = 0x6,
	eAdConfigBottomRight = 0xA,
	eAdConfigBottomCenter = 0x12,
	eAdConfigTopLeft = 0x5,
	eAdConfigTopRight = 9,
	eAdConfigTopCenter = 17
}
