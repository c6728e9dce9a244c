/// <summary>
/// One friend's id, names and photo; ToString joins id and names with spaces.
/// </summary>
public class FriendInfo
{
	public string uid;
	public string name;
	public string lastName;
	public string photo;

	public override string ToString ()
	{
		return uid + " " + name + " " + lastName;
	}
}
