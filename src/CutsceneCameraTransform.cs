/// <summary>
/// Stored camera placements of the menus.
/// </summary>
public enum CutsceneCameraTransform
{
	AGR2_MAINMENU,
	AGR2_OPTIONS
}
