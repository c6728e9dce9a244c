/// <summary>
/// Serializable pair of a building kind and an integer limit.
/// </summary>
[System.Serializable]
public class BuildingLevelLimit
{
	public BuildingKind building;
	public int limit;
}
