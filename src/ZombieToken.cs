/// <summary>
/// Tokens of the zombie rider.
/// </summary>
public class ZombieToken : Tokens
{
	public static ZombieToken Instance = new ZombieToken();
	
	ZombieToken() : base("ZombieTokens", BMXCharacterBikeIds.SAUSAGE_ZOMBIE)
	{
	}
}
