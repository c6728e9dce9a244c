/// <summary>
/// BonusPopup subclass for artifacts, with no members of its own.
/// </summary>
public class BonusPopupArtifact : BonusPopup
{
}
