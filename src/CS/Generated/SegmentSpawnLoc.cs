/// <summary>
/// Where a segment may spawn: theme areas, glider, boost, transitions or tutorial.
/// </summary>
public enum SegmentSpawnLoc
{
	Anywhere,
	City,
	Park,
	Glider,
	Glider2,
	Boost,
	GliderOrBoost,
	TransitionFromCity,
	TransitionFromPark,
	TransitionGeneric,
	GliderStart,
	Tutorial
}
