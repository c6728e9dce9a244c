public class FriendInfoResponse
{
	public string uid;
	public int livesAmount;
	public int level;
	public int rating;
}
