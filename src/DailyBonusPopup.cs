/// <summary>
/// BonusPopup subclass adding no members of its own.
/// </summary>
public class DailyBonusPopup : BonusPopup
{
}
