/// <summary>
/// Ranked, unranked or cooperative match type, or None.
/// </summary>
public enum MultiplayerGameType {
	None,
	Ranked,
	Unranked,
	Coop
}
