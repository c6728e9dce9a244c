/// <summary>
/// Spell range
/// </summary>
public enum SpellRange
{
	None,
	Ranged, // spell have range. We need determine is enemy near enough to cast spell.  
	Melee, // when enemy are near spell cast automatically
}
