/// <summary>
/// Power-ups the HUD can show with their remaining time.
/// </summary>
public enum PowerUpType
{
	Helmet
}
