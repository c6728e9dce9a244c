/// <summary>
/// Music tracks chosen by situation, such as race themes, win, loss and menus.
/// </summary>
public enum MusicTrackKind
{
    None,
    Human,
    Nature,
    Aliens,
    Winner,
    Loser,
    UpgradeScreen,
    HumanSmallest,
    HumanMedium,
    Initial,
}
