/// <summary>
/// State of the game session: in the menus, in a run, paused (crash, popups) or dead.
/// </summary>
public enum GameState
{
	Menu,
	Playing,
	Pause,
	Dead
}
