/// <summary>
/// On start, shows preset stats text, else text from gameInfo, else nothing.
/// </summary>
public class StatisticsPopup : IngamePopup
{
    public UILabel statsLabel;

    internal GameInfo gameInfo;
    internal string stats;

    protected override void ManualStart()
    {
        base.ManualStart();
        statsLabel.text = stats ?? (gameInfo == null ? string.Empty : gameInfo.GenerateStats());
    }
}
