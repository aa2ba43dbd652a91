/// <summary>
/// Cell theme enum whose single member, NewYork, has the value 0.
/// </summary>
public enum enCellTheme
{
	NewYork
}
