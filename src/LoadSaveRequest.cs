/// <summary>
/// Request to save/load with no fields of its own.
/// </summary>
public class LoadSaveRequest : Request
{

	public LoadSaveRequest () : base ("save/load")
	{
	}
}
