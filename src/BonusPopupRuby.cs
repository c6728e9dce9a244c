/// <summary>
/// BonusPopup subclass for rubies, with no members of its own.
/// </summary>
public class BonusPopupRuby : BonusPopup
{
}
