/// <summary>
/// Modes a game session can run in, from development to campaign and network play.
/// </summary>
public enum GameType {
	None,
	Dev,
	Skirmish,
	Campaign,
	Network,
	AfterNetwork
}
