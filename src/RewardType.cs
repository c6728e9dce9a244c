/// <summary>
/// Kinds of reward: rubies, gold, an item or a life.
/// </summary>
public enum RewardType
{
	RUBIES,
	GOLD,
    ITEM,
	LIFE
}
