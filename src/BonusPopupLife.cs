/// <summary>
/// BonusPopup subclass for lives, with no members of its own.
/// </summary>
public class BonusPopupLife : BonusPopup
{
}
