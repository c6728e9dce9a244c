/// <summary>
/// A unit that must be unlocked first: the units of a tier require those of the tier below, as the hero spells do.
/// </summary>
public class MonsterRequirement : IRequirement
{
	public MonsterKind MonsterKind;

	public MonsterRequirement(MonsterKind monsterKind)
	{
		MonsterKind = monsterKind;
	}

	public RequirementType GetRequirementType()
	{
		return RequirementType.Monster;
	}

	public bool Fits(SessionPlayer localPlayer)
	{
		return localPlayer.IsUnlocked(MonsterKind);
	}

	public IRequirement Clone()
	{
		return new MonsterRequirement(MonsterKind);
	}

	public string GetText()
	{
		return Localization.Localize(MonsterKind.ToString());
	}

	public bool IsAffectedByGeneric<T>(T kind, int currentLevel)
	{
		return kind is MonsterKind monster && monster == MonsterKind;
	}
}
