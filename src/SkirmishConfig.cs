/// <summary>
/// Float settings for skirmish: a starting tier and four check intervals, with defaults.
/// </summary>
public class SkirmishConfig
{
	public float InitialTier = 1;
	public float UnitPriorityCheckInterval = 5;
	public float GoalImplementorInterval = 1;
	public float StrategyCheckInterval = 10;
	public float NextTierCheckInterval = 20;
}
