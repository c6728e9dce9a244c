/// <summary>
/// UITexture subclass adding no members of its own.
/// </summary>
public class CustomUITexture : UITexture
{
}
