/// <summary>
/// Multiplayer mode: skirmish, deathmatch or cooperative, or None.
/// </summary>
public enum MultiplayerKind
{
	None,
	Skirmish,
	Deathmatch,
	Cooperative
}
