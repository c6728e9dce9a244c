/// <summary>
/// How a game finished (FinishState) and its connection state (GameState), each with None as the
/// zero default.
/// </summary>
public enum FinishState {
	None,
	Win,
	Disconnected,
	Lose
}

public enum GameState 
{
	None,
	Waiting,
	Connected,
	Stopping,
}
