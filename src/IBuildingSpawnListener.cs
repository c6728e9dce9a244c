/// <summary>
/// Callbacks raised when a building's upgrade starts or finishes and when the building becomes
/// ready.
/// </summary>
public interface IBuildingSpawnListener
{
	void OnUpgradeFinish();
	void OnUpgradeStart();
	void OnBuildingReady();
}
