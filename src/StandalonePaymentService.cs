using UnityEngine;

/// <summary>
/// The payment service of this build (standalone): the player is known by this device and, once registered, by the e-mail and
/// password hash the profile menu stores in PlayerPrefs ("login", "password").
/// </summary>
public class StandalonePaymentService : AbstractPaymentService
{
	public override string GetPartnerName ()
	{
		return "STANDALONE";
	}

	public override AuthRequest GetAuthRequest ()
	{
		AuthRequest request = new AuthRequest ();
		request.email = PlayerPrefs.GetString ("login");
		request.password = PlayerPrefs.GetString ("password");
		request.uid = SystemInfo.deviceUniqueIdentifier;
		request.source = GetPartnerName ();
		return request;
	}

	public override string GetClientId ()
	{
		return PlayerPrefs.GetString ("login");
	}

	public override void InviteFriends ()
	{
	}
}
