/// <summary>
/// Lobby state for this player, with game id, host role and queue size; ToString prints them on one
/// line.
/// </summary>
public class LobbyStatus
{
	public string state;
	public string gameId;
	public bool isHost;
	public long queueSize;

	public override string ToString ()
	{
		return state + " game " + gameId + (isHost ? " host" : " client") + " queue " + queueSize;
	}
}
