/// <summary>
/// Request built with "game/ask" that carries a game type, an email and an IP string.
/// </summary>
public class AskForGameRequest : Request
{
	public string gameType;
	public string email;
	public string ip;

	public AskForGameRequest (string gameType, string email, string ip) : base ("game/ask")
	{
		this.gameType = gameType;
		this.email = email;
		this.ip = ip;
	}
}
