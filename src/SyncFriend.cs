/// <summary>
/// Plain data for one friend: id, first name, last name and photo.
/// </summary>
public class SyncFriend
{
	public string uid;
	public string name;
	public string lastName;
	public string photo;
}
