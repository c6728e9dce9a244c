/// <summary>
/// Artifact item popup that adds nothing to ArtifactItemPopup.
/// </summary>
public class SharpenPopup : ArtifactItemPopup
{
}
