/// <summary>
/// Kind of object a requirement refers to: building, spell, monster or any.
/// </summary>
public enum RequirementType
{
	Building,
	Spell,
	Monster,
	Any
}
