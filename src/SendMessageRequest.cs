/// <summary>
/// A request to "chat/send" that carries the message, its room and type, and the lastPos given by
/// the caller.
/// </summary>
public class SendMessageRequest : Request
{
	public int lastPos;
	public string msg;
	public string room;
	public MsgType type;

	public SendMessageRequest (int lastPos, string msg, string room, MsgType type) : base ("chat/send")
	{
		this.lastPos = lastPos;
		this.msg = msg;
		this.room = room;
		this.type = type;
	}
}
