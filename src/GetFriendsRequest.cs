/// <summary>
/// Request to friends/list with no fields of its own.
/// </summary>
public class GetFriendsRequest : Request
{

	public GetFriendsRequest () : base ("friends/list")
	{
	}
}
