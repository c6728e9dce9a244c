/// <summary>
/// A save's hash, format and description, printed on one line by ToString.
/// </summary>
public class SaveLogInfo
{
	public string saveHash;
	public int format;
	public string description;

	public override string ToString ()
	{
		return saveHash + " format " + format + " " + description;
	}
}
