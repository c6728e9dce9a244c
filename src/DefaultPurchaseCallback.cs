using UnityEngine;

/// <summary>
/// Applies a completed purchase: the premium account is switched on, otherwise the ruby balance the partner reports is taken.
/// </summary>
public class DefaultPurchaseCallback : IPurchaseCallback
{
	public void PurchaseMade (ItemType type, int balance, int amountAdded)
	{
		if (type == ItemType.premium_account)
		{
			PlayerPrefs.SetInt (type.ToString (), 1);
			Session.IntegrationService.Set (WealthType.PREMIUM_ACCOUNT, 1);
		}
		else
		{
			Session.IntegrationService.Set (WealthType.RUBIES, balance);
		}
		StatisticCollector.ReportConsume (WealthType.RUBIES, amountAdded, balance, TransactionType.PurchaseRubies);
	}
}
