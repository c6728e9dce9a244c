/// <summary>
/// VKontakte: the player is the VK user id, vouched for by the auth key in staticData.
/// </summary>
public class VKPaymentService : AbstractPaymentService
{
	public static string staticData = string.Empty;

	public override string GetPartnerName ()
	{
		return "VKONTAKTE_RU";
	}

	public override AuthRequest GetAuthRequest ()
	{
		return PartnerAuthRequest (staticData);
	}

	public override string GetPartnerCurrencyIcon ()
	{
		return "vk_vote";
	}

	public override bool IsFriendsSupported ()
	{
		return true;
	}
}
