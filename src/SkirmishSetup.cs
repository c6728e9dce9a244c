/// <summary>
/// Static lfloat check intervals for skirmish, with the same defaults as SkirmishConfig.
/// </summary>
public static class SkirmishSetup
{
	public static lfloat UnitPriorityCheckInterval = 5;
	public static lfloat GoalImplementorInterval = 1;
	public static lfloat StrategyCheckInterval = 10;
	public static lfloat NextTierCheckInterval = 20;
}
