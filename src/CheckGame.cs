/// <summary>
/// Request to the "game/check" route; its playerToken is left for the caller to set.
/// </summary>
public class CheckGame : Request
{
	public string playerToken;

	public CheckGame () : base ("game/check")
	{
	}
}
