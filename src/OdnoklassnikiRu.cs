/// <summary>
/// Odnoklassniki: the player is the OK user id; staticData holds the session parameters (base64 JSON) the page passes.
/// </summary>
public class OdnoklassnikiRu : AbstractPaymentService
{
	public static string staticData = string.Empty;

	public override string GetPartnerName ()
	{
		return "ODNOKLASSNIKI_RU";
	}

	public override AuthRequest GetAuthRequest ()
	{
		return PartnerAuthRequest (staticData);
	}

	public override string GetPartnerCurrencyIcon ()
	{
		return "ok_coin";
	}

	public override bool IsFriendsSupported ()
	{
		return true;
	}
}
