/// <summary>
/// What a mission counts.
/// </summary>
public enum MissionType
{
	CollectCoins,
	CollectCoinsWithGlider,
	ScorePoints,
	PlayRuns,
	UseHelmet,
	PurchaseAnItem
}
