/// <summary>
/// Request built with "auth"; its fields stay empty until callers set them.
/// </summary>
public class AuthRequest : Request
{
	public string email;
	public string password;
	public string uid;
	public string source;
	public string data;

	public AuthRequest () : base ("auth")
	{
	}
}
