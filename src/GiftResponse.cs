/// <summary>
/// Reply data holding a single amount.
/// </summary>
public class GiftResponse
{
	public int amount;
}
