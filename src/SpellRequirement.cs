/// <summary>
/// A requirement met once the player has unlocked the given spell. Its text is the localized spell
/// name, and only that same SpellKind counts as affecting it.
/// </summary>
public class SpellRequirement : IRequirement
{
	public SpellKind SpellKind;

	public SpellRequirement(SpellKind spellKind)
	{
		SpellKind = spellKind;
	}

	public RequirementType GetRequirementType()
	{
		return RequirementType.Spell;
	}

	public bool Fits(SessionPlayer localPlayer)
	{
		return localPlayer.IsUnlocked(SpellKind);
	}

	public IRequirement Clone()
	{
		return new SpellRequirement(SpellKind);
	}

	public string GetText()
	{
		return Localization.Localize(SpellKind.ToString());
	}

	public bool IsAffectedByGeneric<T>(T kind, int currentLevel)
	{
		return kind is SpellKind spell && spell == SpellKind;
	}
}
