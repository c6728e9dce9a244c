/// <summary>
/// Plain data for one bonus: name, bonus type, reward type, amount, completion.
/// </summary>
public class BonusResponse
{
	public string name;
	public BonusType bonusType;
	public RewardType rewardType;
	public int amount;
	public bool completed;
}
