/// <summary>
/// A request for the "player/info" endpoint with no fields of its own.
/// </summary>
public class PlayerInfoRequest : Request
{

	public PlayerInfoRequest () : base ("player/info")
	{
	}
}
