/// <summary>
/// Cell sub-themes: default, city, park and tutorial.
/// </summary>
public enum enCellSubTheme
{
	Default,
	City,
	Park,
	Tutorial
}
