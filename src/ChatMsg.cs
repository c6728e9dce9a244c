/// <summary>
/// Chat message record holding only an integer id.
/// </summary>
public class ChatMsg
{
	public int id;
}
