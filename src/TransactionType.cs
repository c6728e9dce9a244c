/// <summary>
/// Reason passed with each wealth change, as in PlayerWealth.Consume, covering purchases,
/// conversions, upgrades, life spending and timed life income.
/// </summary>
public enum TransactionType
{
    ConvertRubies,
    PurchaseStars,
    Resurrect,
    UpgradeUnit,
    UpgradeSpell,
    UpgradeBuilding,
    UpgradeArtifact,
    RepairArtifact,
    TestConsume,
    PurchaseLives,
	PurchasePremium,
    PurchaseRubies,
    SpendLife,
    ReturnLife,
    LifeIncomeByTimer,
	ConvertRubiesWithBonus,
}
