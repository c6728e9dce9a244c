/// <summary>
/// Request to the "auth/uid" route carrying a uid together with its source and data strings.
/// </summary>
public class ChangeUidRequest : Request
{
	public string uid;
	public string source;
	public string data;

	public ChangeUidRequest (string uid, string source, string data) : base ("auth/uid")
	{
		this.uid = uid;
		this.source = source;
		this.data = data;
	}
}
