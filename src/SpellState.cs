/// <summary>
/// States of a spell: idle, casting and cooldown, plus research and lock states.
/// </summary>
public enum SpellState {
	Idle,
	Casting,
	Cooldown,
	Researching,
	Researched,
	Unlocked,
	Locked
}
