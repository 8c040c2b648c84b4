/// <summary>
/// Tokens of the nurse rider.
/// </summary>
public class NurseToken : Tokens
{
	public static NurseToken Instance = new NurseToken();
	
	NurseToken() : base("NurseTokens", BMXCharacterBikeIds.SAUSAGE_NURSE)
	{
	}
}
