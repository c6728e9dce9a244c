/// <summary>
/// A cloneable requirement that checks a local player, gives its text, and reports whether a kind
/// at a level affects it.
/// </summary>
public interface IRequirement
{
	RequirementType GetRequirementType();
	bool Fits(SessionPlayer localPlayer);
	IRequirement Clone();
	string GetText();
	bool IsAffectedByGeneric<T>(T kind, int currentLevel);
}
