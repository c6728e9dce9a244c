/*
 * Base class for unlock-screen tiles. ManualStart routes clicks to the subclass's Activate. A
 * subclass's GetNewState gathers levels, price and requirement checks, classifies them with
 * DetectState into unlockButtonState, then calls ShowState to redraw. UpdateDependenciesGeneric
 * re-runs GetNewState on every initialized tile.
 */
using UnityEngine;

public abstract class DefaultUnlockButton : MonoBehaviour
{
    public UILabel buttonName;
    public UILabel level;
    public UILabel labelGold;
    public UILabel goldBuyLabel;
    public UILabel reqsDescr;
    public UISprite icon;
    public UISprite upgradeArrow;
    public UISprite frame;
    public UISprite frameBg;
    public UISprite HeaderBg;
    public UISprite ButtonBackground;
    public Transform price;
    public Transform PriceBuy;
    public GameObject levelObject;

    /// <summary>
    /// Only configured tiles set this; UpdateDependenciesGeneric skips the rest.
    /// </summary>
    internal bool initialized;
    internal int tierNr;
    internal int currentLevel;
    internal int currentHeroLevel;
    internal int nextLevel;
    internal int maxLevel;
    internal int upgradeCost;
    internal UnlockButtonState unlockButtonState;

    public void ManualStart()
    {
        UIEventListener.Get(gameObject).onClick = Activate;
    }

    protected internal abstract void GetNewState();

    protected abstract void Activate(GameObject go);

    /// <summary>
    /// Checks run in priority order: max level over everything, then requirements, then gold. At
    /// level 2 of 5, with requirements met, not yet unlocked and not enough gold, the result is
    /// UnlockNoMoney. The same inputs at level 5 give MaxLevel.
    /// </summary>
    internal static UnlockButtonState DetectState(int currentLevel, int maxLevel, bool fits, bool fitsAtLeastOne, bool unlocked, bool enoughGold)
    {
        if (currentLevel >= maxLevel)
        {
            return UnlockButtonState.MaxLevel;
        }
        if (!fits)
        {
            // The result is LockedReqs when at least one requirement is met and LockedReqsAll when
            // none is.
            return fitsAtLeastOne ? UnlockButtonState.LockedReqs : UnlockButtonState.LockedReqsAll;
        }
        if (enoughGold)
        {
            return unlocked ? UnlockButtonState.Upgrade : UnlockButtonState.Unlock;
        }
        return unlocked ? UnlockButtonState.UpgradeNoMoney : UnlockButtonState.UnlockNoMoney;
    }

    protected void ShowState(string spriteName, string requirements)
    {
        icon.spriteName = unlockButtonState == UnlockButtonState.LockedReqs ? "unknown-unit" : spriteName;
        // int.MaxValue marks an unbounded level, shown as the bare current level; otherwise the
        // text reads like "2/5".
        level.text = maxLevel == int.MaxValue ? currentLevel.ToString() : currentLevel + "/" + maxLevel;
        labelGold.text = "[gold] " + upgradeCost;
        goldBuyLabel.text = "[gold] " + upgradeCost;
        reqsDescr.text = unlockButtonState == UnlockButtonState.LockedReqs ? string.Format(Localization.Localize("Requirements"), requirements) : string.Empty;
        ButtonBackground.spriteName = unlockButtonState == UnlockButtonState.LockedReqsAll ? "unlock-small-panel-locked" : "unlock-small-panel";

        bool locked = unlockButtonState == UnlockButtonState.LockedReqsAll;
        bool buy = unlockButtonState == UnlockButtonState.Unlock || unlockButtonState == UnlockButtonState.UnlockNoMoney;
        bool upgrade = unlockButtonState == UnlockButtonState.Upgrade || unlockButtonState == UnlockButtonState.UpgradeNoMoney;
        upgradeArrow.spriteName = buy ? "unlock-green" : "upgrade-green";
        NGUITools.SetActive(upgradeArrow.gameObject, buy || upgrade);
        NGUITools.SetActive(levelObject, upgrade || unlockButtonState == UnlockButtonState.MaxLevel);
        // The upgrade price shows in Upgrade, UpgradeNoMoney and LockedReqs, and the buy price
        // only in the two unlock states. The level shows only while upgrading or at max.
        NGUITools.SetActive(price.gameObject, !locked && !buy && unlockButtonState != UnlockButtonState.MaxLevel);
        NGUITools.SetActive(PriceBuy.gameObject, buy);
        NGUITools.SetActive(HeaderBg.gameObject, !locked);
        NGUITools.SetActive(buttonName.gameObject, !locked);
        NGUITools.SetActive(icon.gameObject, !locked);
        NGUITools.SetActive(frame.gameObject, !locked);
        NGUITools.SetActive(frameBg.gameObject, !locked);
        // Without cheats, a fully locked tile is also disabled through Utils.SetEnabled.
        if (!GlobalSetup.Cheats)
        {
            Utils.SetEnabled(transform, !locked);
        }
    }

    public static void UpdateDependenciesGeneric<T>(T kind, int level)
    {
        foreach (DefaultUnlockButton button in FindObjectsOfType(typeof(DefaultUnlockButton)))
        {
            if (button.initialized)
            {
                button.GetNewState();
            }
        }
    }
}
