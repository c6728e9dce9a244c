/// <summary>
/// Reply data holding a single login token string.
/// </summary>
public class LoginToken
{
	public string loginToken;
}
