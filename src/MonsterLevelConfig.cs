/*
 * Holds the values for one monster at one level. They are set once in the constructor and exposed
 * through properties with private setters, alongside a short localized cost text.
 */
using System.Text;
using UnityEngine;

public class MonsterLevelConfig
{
    public MonsterLevelConfig(UnitLevelConfig unitConfig, GameResources buyCost, GameResources researchCost, float buildTime, float buildCooldown, int upgradeCost)
    {
        UnitLevelConfig = unitConfig;
        BuyCost = buyCost;
        ResearchCost = researchCost;
        BuildTime = buildTime;
        BuildCooldown = buildCooldown;
        UpgradeCost = upgradeCost;
    }

    public UnitLevelConfig UnitLevelConfig { get; private set; }
    public GameResources BuyCost { get; private set; }
    public GameResources ResearchCost { get; private set; }
    public float BuildTime { get; private set; }
    public float BuildCooldown { get; private set; }
    /// <summary>
    /// Stored as pint, so the int passed to the constructor goes through an implicit conversion.
    /// </summary>
    public pint UpgradeCost { get; private set; }

    #region Popup

    public string ToPopup()
    {
        StringBuilder result = new StringBuilder(256);

        result.Append(string.Format(Localization.Localize("Cost"), UpgradeCost));
        return result.ToString();
    }

    #endregion
}
