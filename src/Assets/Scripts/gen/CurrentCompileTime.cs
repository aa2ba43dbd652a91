//
// AUTO GENERATED FILE
//
public static class CurrentCompileTime
{
	/// <summary>
	/// Rewritten by CompileTimeChecker, so any hand edit is lost at the next generation.
	/// </summary>
	public static readonly string Time = "04/20/2015 10:27:40";
}
