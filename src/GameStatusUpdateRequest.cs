/// <summary>
/// Request to the path "game/" plus urlStatus, carrying the game id, whether this player won and a
/// status string.
/// </summary>
public class GameStatusUpdateRequest : Request
{
	public string gameId;
	public bool isWinner;
	public string status;

	public GameStatusUpdateRequest (string gameId, bool isWinner, string status, string urlStatus) : base ("game/" + urlStatus)
	{
		this.gameId = gameId;
		this.isWinner = isWinner;
		this.status = status;
	}
}
