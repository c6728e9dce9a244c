/// <summary>
/// Holds a login token and copies it into a request's token field.
/// </summary>
public class AuthData
{
	public string loginToken;

	public AuthData (string loginToken)
	{
		this.loginToken = loginToken;
	}

	public void WrapRequest (Request request)
	{
		request.token = loginToken;
	}
}
