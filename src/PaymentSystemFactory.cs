using UnityEngine;

/// <summary>
/// Adds the payment service of the current partner (PartnerSetup.Parther) to the integration service's object.
/// </summary>
public static class PaymentSystemFactory
{
	public static IPaymentService CreatePaymentService (GameObject owner, IPurchaseCallback purchaseCallback, IntegrationCallback callback, string userId, bool reinit)
	{
		switch (PartnerSetup.Parther)
		{
		case PartnerKind.Vk:
			return owner.AddComponent<VKPaymentService> ();
		case PartnerKind.Ok:
			return owner.AddComponent<OdnoklassnikiRu> ();
		default:
			return owner.AddComponent<StandalonePaymentService> ();
		}
	}
}
