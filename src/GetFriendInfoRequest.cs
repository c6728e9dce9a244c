/// <summary>
/// Request to friends/info for one uid together with a source string.
/// </summary>
public class GetFriendInfoRequest : Request
{
	public string uid;
	public string source;

	public GetFriendInfoRequest (string uid, string source) : base ("friends/info")
	{
		this.uid = uid;
		this.source = source;
	}
}
