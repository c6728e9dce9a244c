/// <summary>
/// Fills its two labels with the player's current hero level and skill points.
/// </summary>
public class SkillInfoPopup : IngamePopup
{
    public UILabel levelLabel;
    public UILabel skillPointsLabel;

    public void SetSessionPlayer(SessionPlayer player)
    {
        levelLabel.text = player.CurrentHeroLevel.ToString();
        skillPointsLabel.text = player.CurrentSkillPoints.ToString();
    }
}
