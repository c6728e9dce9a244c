public class ChatMsg
{
	public int id;
	public string msg;
	public string room;
	public MsgType type;
}
