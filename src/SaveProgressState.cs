/// <summary>
/// Holds the save hashes known locally and on the server.
/// </summary>
public class SaveProgressState
{
	public string localSaveHash;
	public string remoteSaveHash;
}
