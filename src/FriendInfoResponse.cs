/// <summary>
/// Response data that holds a single integer, livesAmount.
/// </summary>
public class FriendInfoResponse
{
	public int livesAmount;
}
