/// <summary>
/// Holds one multiplayer attempt: the game type and callback come from the constructor, and the
/// other fields start at their defaults.
/// </summary>
public class MultiplayerState
{
	public MultiplayerGameType GameType;
	public MultiplayerCallback multiplayerCallback;
	public GameState gameState;
	public string playerToken;
	public string gameId;
	public long queueSize;

	public MultiplayerState (MultiplayerGameType gameType, MultiplayerCallback multiplayerCallback)
	{
		GameType = gameType;
		this.multiplayerCallback = multiplayerCallback;
	}
}
