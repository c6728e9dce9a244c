/// <summary>
/// What a partner's build allows.
/// </summary>
public class PartnerConfig
{
	public bool AuthDisabled;
	public bool ProfilesEnabled;
	public bool KeyOptionsEnabled;
	public bool MultiplayerDisabled;
	public bool FullMultiplayer;
	public bool RealMoneyPurchaseDisabled;
}
