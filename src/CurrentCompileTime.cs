//
// AUTO GENERATED FILE
//
public static class CurrentCompileTime
{
	/// <summary>
	/// Written by CompileTimeChecker; any edit here is lost at the next rewrite.
	/// </summary>
	public static readonly string Time = "04/20/2015 10:27:40";
}
