/// <summary>
/// Cell directions: four compass points, two opposite pairs, or None.
/// </summary>
public enum enCellDir
{
	North,
	East,
	West,
	South,
	NorthSouth,
	EastWest,
	None
}
