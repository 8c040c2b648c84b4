/// <summary>
/// Why a coin leaves the track.
/// </summary>
public enum CoinDestroyReason
{
	PLAYER_PICKUP
}
