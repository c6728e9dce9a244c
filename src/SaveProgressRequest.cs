/// <summary>
/// A request to "save/store" that carries save data, a description, hashes and a format.
/// </summary>
public class SaveProgressRequest : Request
{
	public string data;
	public string desc;
	public string currentSaveHash;
	public string lastSaveHash;
	public int format;

	public SaveProgressRequest () : base ("save/store")
	{
	}
}
