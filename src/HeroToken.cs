/// <summary>
/// Tokens of the hero rider.
/// </summary>
public class HeroToken : Tokens
{
	public static HeroToken Instance = new HeroToken();
	
	HeroToken() : base("HeroTokens", BMXCharacterBikeIds.SAUSAGE_HERO)
	{
	}
}
