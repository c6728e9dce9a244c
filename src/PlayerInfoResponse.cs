/// <summary>
/// The reply to a player info request: a nickname and a rating.
/// </summary>
public class PlayerInfoResponse
{
	public string nick;
	public int rating;
}
