/// <summary>
/// A Request subclass that passes "ping" to the base constructor and adds nothing.
/// </summary>
public class PingRequest : Request
{

	public PingRequest () : base ("ping")
	{
	}
}
