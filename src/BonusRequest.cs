/// <summary>
/// Request built with "bonus/report" that carries the id of one bonus.
/// </summary>
public class BonusRequest : Request
{
	public string bonusId;

	public BonusRequest (string bonusId) : base ("bonus/report")
	{
		this.bonusId = bonusId;
	}
}
