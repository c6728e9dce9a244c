/*
 * A panel card for one SpellKind that shows the spell's level, cost and lock status for the
 * session player. SetSpellKind binds the kind and calls GetNewState, which reloads the numbers
 * through SetConfigs, picks an UnlockButtonState and passes it to SetState for the visuals. A
 * click opens the small spell popup and passes GetNewState back as a callback, so the card
 * recomputes itself afterwards. FindButton locates a card by kind among the loaded objects.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class SpellUnlockButton : DefaultUnlockButton
{
    /// <summary>
    /// Shows the cast cost; it is found in Awake after ManualStart.
    /// </summary>
    private UILabel smallSpellDescr;
    internal SpellKind spellKind;
    internal SpellConfig spellConfig;

    public void SetSpellKind(SpellKind spellKind)
    {
        initialized = true;
        this.spellKind = spellKind;

        buttonName.text = Localization.Localize(spellKind.ToString());
        name = spellKind.ToString();

        GetNewState();     
    }

    void SetConfigs()
    {
        // A spell with no level entry counts as level 0.
        currentLevel = Session.sessionPlayer.HeroSpellLevel.ContainsKey(spellKind) ? Session.sessionPlayer.HeroSpellLevel[spellKind].GetValue() : 0;
        currentHeroLevel = Session.sessionPlayer.CurrentHeroLevel;
        nextLevel = Session.sessionPlayer.GetNextUpgradeLevel(spellKind);
        maxLevel = SpellsSetup.GetMaxLevel(spellKind);
        // With endless mode unlocked there is effectively no cap, and SetState then shows only the
        // current level.
        if (Session.sessionPlayer.IsEndlessUnlocked())
        {
            maxLevel = int.MaxValue;
        }
        spellConfig = SpellsSetup.GetSpellConfig(spellKind);

        // When the next level is beyond the max, the cost is -1.
        if (nextLevel <= maxLevel)
        {
            upgradeCost = Session.sessionPlayer.GetNextSpellUpgradeCost(spellKind);
        }
        else
        {
            upgradeCost = -1;
        }
    }

    /// <summary>
    /// Two columns 481 apart, with rows 148 units down from y 155. While i is below 6, i / 6 is 0,
    /// so x is shifted by -235. For example, i 0 gives (-235, 155), i 3 gives (246, 7) and i 7
    /// gives (481, -289).
    /// </summary>
    public void SetPositionIndex(int i)
    {
        transform.localPosition = new Vector3(481 * (i % 2) - 235 * (1 - i / (6)), -148 * (i / 2) + 155, -30);
    }

    private void Awake()
    {
        ManualStart();
        smallSpellDescr = transform.FindChild("SpellDescr").GetComponent<UILabel>();
    }

    /// <summary>
    /// The checks run in a fixed order. A max of zero throws. A level at or above the max gives
    /// MaxLevel, and above it throws. Unmet requirements give LockedReqs if at least one is met and
    /// LockedReqsAll otherwise. Then gold picks the normal or NoMoney variant, and the unlocked
    /// status picks Upgrade or Unlock. For example, an unlocked spell at level 2 of 5 with short
    /// gold gives UpgradeNoMoney.
    /// </summary>
    protected override internal void GetNewState()
    {
        SetConfigs();

        UnlockButtonState state;
        if (maxLevel > 0)
        {
            if (currentLevel < maxLevel)
            {
                if (spellConfig.Reqs.Fits(Session.sessionPlayer))
                {
                    if (Session.sessionPlayer.EnoughGold(upgradeCost))
                    {
                        if (Session.sessionPlayer.IsUnlocked(spellKind))
                        {
                            state = UnlockButtonState.Upgrade;
                        }
                        else
                        {
                            state = UnlockButtonState.Unlock;
                        }
                    }
                    else
                    {
                        if (Session.sessionPlayer.IsUnlocked(spellKind))
                        {
                            state = UnlockButtonState.UpgradeNoMoney;
                        }
                        else
                        {
                            state = UnlockButtonState.UnlockNoMoney;
                        }
                    }
                }
                else
                {
                    if (spellConfig.Reqs.FitsAtLeastOne(Session.sessionPlayer))
                        state = UnlockButtonState.LockedReqs;
                    else
                        state = UnlockButtonState.LockedReqsAll;
                }
            }
            else
            {
                state = UnlockButtonState.MaxLevel;
                if (maxLevel < currentLevel)
                {
                    throw new Exception("Spell already [ff0000]GREATER than max level: " + currentLevel + "/" + maxLevel + "[-]\n");
                }
            }
        }
        else
        {
            throw new Exception("Alarmo!!! maxlevel for " + spellKind + "==0! Pipec!");
        }
        SetState(state);
    }

    /// <summary>
    /// Resets the shared widgets to their defaults first, then applies the overrides for the chosen
    /// state; the arrow and level visibility flags are applied at the end.
    /// </summary>
    private void SetState(UnlockButtonState newUnlockButtonState)
    {
        unlockButtonState = newUnlockButtonState;
        icon.spriteName = Utils.GetSpriteName(spellKind,"icon90");

        bool arrow = false, info = false; 
        labelGold.color = NGUITools.ParseColor("F7C41A", 0);
        HeaderBg.color = NGUITools.ParseColor("00E4FF", 0);
        ButtonBackground.spriteName = "unlock-small-panel";

        if (maxLevel == int.MaxValue)
        {
            level.text = currentLevel.ToString();
        }
        else
        {
            level.text = currentLevel + "/" + maxLevel;
        }

        System.Text.StringBuilder sb = new StringBuilder(256);
        // The format receives a line break as its first argument and the cast cost as its second.
        sb.Append(string.Format(Localization.Localize("CastCost"), "\n", spellConfig.CastCost));
        smallSpellDescr.text = sb.ToString();
        NGUITools.SetActive(smallSpellDescr.gameObject, true);

        labelGold.text = "[gold] " + upgradeCost;
        goldBuyLabel.text = "[gold] " + upgradeCost;
        reqsDescr.text = string.Empty;
        UIButtonScale btnScale = transform.GetComponent<UIButtonScale>();
        btnScale.enabled = false;
        price.localPosition = new Vector2(15, 0);
        price.localScale = new Vector2(1f, 1f);
        NGUITools.SetActive(price.gameObject, true);
        NGUITools.SetActive(PriceBuy.gameObject, false);

        NGUITools.SetActive(frame.gameObject, true);
        NGUITools.SetActive(frameBg.gameObject, true);

        NGUITools.SetActive(HeaderBg.gameObject, true);
        NGUITools.SetActive(buttonName.gameObject, true);
        NGUITools.SetActive(icon.gameObject, true);
        transform.collider.enabled = true;

        switch (unlockButtonState)
        {
            // Hides nearly the whole card and, unless cheats are on, disables interaction.
            case UnlockButtonState.LockedReqsAll:
                ButtonBackground.spriteName = "unlock-small-panel-locked";
                if (!GlobalSetup.Cheats)
                {
                    Utils.SetEnabled(transform, false);
                }

                NGUITools.SetActive(price.gameObject, false);
                NGUITools.SetActive(smallSpellDescr.gameObject, false);
                
                NGUITools.SetActive(frame.gameObject, false);
                NGUITools.SetActive(frameBg.gameObject, false);
                NGUITools.SetActive(HeaderBg.gameObject, false);
                NGUITools.SetActive(buttonName.gameObject, false);
                NGUITools.SetActive(icon.gameObject, false);
                break;

            // Shows an unknown icon and the requirement text, and shrinks the price into the
            // corner.
            case UnlockButtonState.LockedReqs:
                HeaderBg.color = new Color(1, 0, 0, 0.6f);
                icon.spriteName = "unknown-unit";
                reqsDescr.text = string.Format(Localization.Localize("Requirements"), spellConfig.Reqs.ToString(Session.sessionPlayer));
                price.localPosition = new Vector2(-150, -43);
                price.localScale = new Vector2(0.5f, 0.5f);
                NGUITools.SetActive(smallSpellDescr.gameObject, false);
                break;

            // This matches Unlock: the buy price replaces the normal price.
            case UnlockButtonState.UnlockNoMoney:
                btnScale.enabled = true;
                upgradeArrow.spriteName = "unlock-green";
                arrow = true;
                NGUITools.SetActive(price.gameObject, false);
                NGUITools.SetActive(smallSpellDescr.gameObject, false);
                NGUITools.SetActive(PriceBuy.gameObject, true);
                break;

            case UnlockButtonState.Unlock:
                btnScale.enabled = true;
                upgradeArrow.spriteName = "unlock-green";
                arrow = true;
                NGUITools.SetActive(price.gameObject, false);
                NGUITools.SetActive(smallSpellDescr.gameObject, false);
                NGUITools.SetActive(PriceBuy.gameObject, true);
                break;

            case UnlockButtonState.UpgradeNoMoney:
                info = true;
                btnScale.enabled = true;
                upgradeArrow.spriteName = "upgrade-green";
                arrow = true;
                break;

            case UnlockButtonState.Upgrade:
                info = true;
                arrow = true;
                upgradeArrow.spriteName = "upgrade-green";
                btnScale.enabled = true;
                break;

            case UnlockButtonState.MaxLevel:
                HeaderBg.color = NGUITools.ParseColor("FFBD44", 0);
                reqsDescr.text = string.Format(Localization.Localize("SpellAlreadyMaxLevel"), maxLevel);
                level.color = new Color(1, 1, 0);
                info = true;
                NGUITools.SetActive(price.gameObject, false);
                break;
        }

        NGUITools.SetActive(upgradeArrow.gameObject, arrow);
        NGUITools.SetActive(levelObject, info);
    }

    /// <summary>
    /// Passing GetNewState lets the popup refresh this card after an unlock or upgrade.
    /// </summary>
    protected override void Activate(GameObject go)
    {
        GuiBase.ShowSmallSpellPopup(transform, spellKind, new Action(GetNewState));
    }

    /// <summary>
    /// Returns the first card with a matching kind among the loaded objects, or null if there is
    /// none.
    /// </summary>
    public static SpellUnlockButton FindButton(SpellKind spellKind)
    {
        foreach (SpellUnlockButton button in FindObjectsOfType(typeof(SpellUnlockButton)))
        {
            if (button.spellKind == spellKind)
            {
                return button;
            }
        }
        return null;
    }
}
