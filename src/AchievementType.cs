/// <summary>
/// What an achievement counts; Achievements keeps one achievement of each.
/// </summary>
public enum AchievementType
{
	BuyBike,
	PurchaseASkin,
	BuyConsumable,
	UpgradePowerup,
	ScorePoints
}
