/// <summary>
/// Which side a spell is cast on.
/// </summary>
public enum SpellTarget
{
	OnEnemy,	// Attack and active spells
	OnFriend	// Support and buff spells
}
