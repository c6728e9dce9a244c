/// <summary>
/// A request for the "register" endpoint that carries the email and password.
/// </summary>
public class RegisterRequest : Request
{
	public string email;
	public string password;

	public RegisterRequest (string email, string password) : base ("register")
	{
		this.email = email;
		this.password = password;
	}
}
