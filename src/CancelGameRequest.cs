/// <summary>
/// Request to the "game/cancel" route carrying the player token.
/// </summary>
public class CancelGameRequest : Request
{
	public string playerToken;

	public CancelGameRequest (string playerToken) : base ("game/cancel")
	{
		this.playerToken = playerToken;
	}
}
