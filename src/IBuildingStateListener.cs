/// <summary>
/// Callbacks that report a building's hits, cooldown and health percentages, upgrade progress,
/// destruction and state changes to a listener.
/// </summary>
public interface IBuildingStateListener
{
	void OnHit(BuildingKind kind, float damage);
	void UpdateCooldownPercent(float percent);
	void UpdateHealthPercent(float healthPercent);
	void OnDestroyBuilding(bool sold);
	void OnUpgradeFinish();
	void OnUpgradeStart();
	void OnBuildingReady(bool manually);
	void OnBuildingStateChanged(Building.State state);
}
