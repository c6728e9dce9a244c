/// <summary>
/// A request for the "save/info" endpoint with no fields of its own.
/// </summary>
public class SaveInfoRequest : Request
{

	public SaveInfoRequest () : base ("save/info")
	{
	}
}
