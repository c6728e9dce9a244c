/// <summary>
/// Callbacks for registering a multiplayer game as server or connected client, and for cancelling.
/// </summary>
public interface MultiplayerCallback
{
	void OnRegisterGameServerMode(string gameId);
	void OnRegisterConnectedClientMode(string gameId);
	void OnMultiplayerCancel();
}
