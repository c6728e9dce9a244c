/// <summary>
/// Request to wealth/get, addressed to GlobalSetup.LobbyServerAddressPayments instead of taking
/// only a path.
/// </summary>
public class GetWealthRequest : Request
{

	public GetWealthRequest () : base (GlobalSetup.LobbyServerAddressPayments, "wealth/get")
	{
	}
}
