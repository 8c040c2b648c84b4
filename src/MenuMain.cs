/// <summary>
/// State of the main menu kept for the session.
/// </summary>
public class MenuMain
{
	/// <summary>
	/// The main menu has shown once, so its preloader is skipped.
	/// </summary>
	public static bool ShownMenuBefore;
}
