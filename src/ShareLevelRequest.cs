/// <summary>
/// A request for path "share/level" carrying a level number, a source label and data.
/// </summary>
public class ShareLevelRequest : Request
{
	public int level;
	public string source;
	public string data;

	public ShareLevelRequest (int level, string source, string data) : base ("share/level")
	{
		this.level = level;
		this.source = source;
		this.data = data;
	}
}
