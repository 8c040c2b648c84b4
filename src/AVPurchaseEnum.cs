/// <summary>
/// Result of NMenuManager.CanSpendAmountAndPurchase.
/// </summary>
public enum AVPurchaseEnum
{
	PURCHASE_SUCCESS,
	NOT_ENOUGH_COINS
}
