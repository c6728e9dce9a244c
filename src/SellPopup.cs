/// <summary>
/// An artifact item popup with nothing of its own.
/// </summary>
public class SellPopup : ArtifactItemPopup
{
}
