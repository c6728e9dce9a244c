/// <summary>
/// Request to chat/get carrying a room and its lastPos value.
/// </summary>
public class GetChatRequest : Request
{
	public int lastPos;
	public string room;

	public GetChatRequest (int lastPos, string room) : base ("chat/get")
	{
		this.lastPos = lastPos;
		this.room = room;
	}
}
