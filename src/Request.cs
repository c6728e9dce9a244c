using System.Collections.Generic;

/// <summary>
/// A call to the game's web server. Its public fields, but for url, are posted as form fields; the token is set by AuthData.WrapRequest.
/// </summary>
public class Request
{
	public string url;
	public string token;

	protected Request (string path) : this (GlobalSetup.LobbyServerAddress, path)
	{
	}

	protected Request (string server, string path)
	{
		url = server + path;
	}

	public override string ToString ()
	{
		return GetType ().Name + " " + url;
	}
}
