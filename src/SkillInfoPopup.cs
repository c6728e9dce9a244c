using UnityEngine;

public class SkillInfoPopup : IngamePopup
{
    public UILabel levelLabel;
    public UILabel skillPointsLabel;

    internal SessionPlayer sessionPlayer;

    public void SetSessionPlayer(SessionPlayer player)
    {
        sessionPlayer = player;
        levelLabel.text = player.CurrentHeroLevel.ToString();
        skillPointsLabel.text = player.CurrentSkillPoints.ToString();
    }
}
