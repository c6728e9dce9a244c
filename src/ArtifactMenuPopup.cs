public class ArtifactMenuPopup : ArtifactItemPopup
{
}
