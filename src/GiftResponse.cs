public class GiftResponse
{
	public string id;
	public string uid;
	public string name;
	public GiftType giftType;
	public int amount;
}
