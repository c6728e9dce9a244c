/// <summary>
/// BonusPopup subclass for gold, with no members of its own.
/// </summary>
public class BonusPopupGold : BonusPopup
{
}
