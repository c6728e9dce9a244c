/*
 * Runs the level-up skill choice. ManualStart places the panel and wires its close, skills and
 * share buttons, then either plays an intro (particles on the hero, a header bounce, a delayed
 * fade-and-shrink of the inner panel) or goes straight to EnableButtons. EnableButtons rebuilds
 * one SkillUpgradeButton per upgradeable visible skill through DrawSkills and then enables them.
 * Those buttons call back into ReDrawSkills, Disable and Terminate as points are spent.
 * SetSessionPlayer has to run before the buttons are drawn, because drawing reads levels and
 * points from that player.
 */
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class SkillPickPanel : MonoBehaviour
{
    public GameObject LevelUpParticlesMeshPrefab;
    public UIButton shareButton, skillsButton;

    public GameObject skillUpgradeButtonPrefab;

    private SessionPlayer sessionPlayer;

    /// <summary>
    /// Buttons currently on screen. DrawSkills refills this list from scratch, and
    /// TerminateChildren empties it.
    /// </summary>
    internal List<SkillUpgradeButton> skillUpgradeButtons = new List<SkillUpgradeButton>();
    private Transform innerPanel;
    private UILabel panelName;
    private UILabel levelLabel;
    /// <summary>
    /// UI status to put back on Terminate in non-network games. If it is left null, the current
    /// status is kept.
    /// </summary>
    internal UIStatus prevStatus;
    private UILabel skillLabel;

    /// <summary>
    /// Static, so a new level-up effect from any panel instance replaces the previous one instead
    /// of stacking.
    /// </summary>
    private static GameObject levelUpParticles;

    private static UITweener.OnFinished anc;

    internal void ManualStart(bool withParticles)
    {
        transform.localPosition = new Vector3(0, 0, -60);
        innerPanel = transform.FindChild("InnerPanel");
        panelName = transform.FindChild("Header").FindChild("Name").GetComponent<UILabel>();

        levelLabel = innerPanel.FindChild("Footer").FindChild("Level").GetComponent<UILabel>();
        skillLabel = innerPanel.FindChild("Footer").FindChild("SkillPoints").GetComponent<UILabel>();

        UIEventListener.Get(innerPanel.FindChild("Close").gameObject).onClick = (GameObject a) => Terminate();

        // Without a local hero there is nothing to attach particles to, so the panel closes at
        // once and the skills and share buttons stay unwired.
        if (The.Players.Local.Hero == null)
        {
            Terminate();
            return;
        }

        if (withParticles)
        {
            NGUITools.SetActive(transform.FindChild("Header").gameObject, true);
            ShowLevelUpParticles();

            // This tween goes from 0 to 0 over one second, so it only holds the inner panel
            // invisible as a delay. When it ends, the panel jumps to scale 12 and shrinks to 1
            // while fading in. Buttons are enabled only once the shrink finishes, so they can't be
            // clicked mid-animation.
            TweenAlpha tween = TweenAlpha.Begin(innerPanel.gameObject, 1, 0);
            tween.from = 0;
            tween.onFinished = delegate(UITweener a)
            {
                innerPanel.localScale = new Vector3(12, 12, 12);

                TweenAlpha tween2 = TweenAlpha.Begin(innerPanel.gameObject, 0.5f, 1);
                tween2.from = 0;

                TweenScale tween3 = TweenScale.Begin(innerPanel.gameObject, 0.5f, new Vector3(1, 1, 1));
                tween3.method = UITweener.Method.EaseIn;

                tween3.onFinished = delegate(UITweener scaleTween)
                {
                    EnableButtons();
                };
            };

            // Runs in parallel with that delay: the header fades in and bounces from the centre up
            // to y 270 over one second.
            TweenAlpha tween1 = TweenAlpha.Begin(panelName.transform.parent.gameObject, 1, 1);
            tween1.from = 0;

            panelName.transform.parent.localPosition = new Vector3(0, 0, 0);
            TweenPosition tween4 = TweenPosition.Begin(panelName.transform.parent.gameObject, 1, new Vector3(0, 270, 0));
            tween4.from = new Vector3(0, 0, 0);
            tween4.method = UITweener.Method.BounceIn;
        }
        else
        {
            NGUITools.SetActive(transform.FindChild("Header").gameObject, false);
            EnableButtons();
        }

        // Skills
        UIEventListener.Get(skillsButton.gameObject).onClick = (GameObject go) => GuiBase.OpenSkillInfoPopup(transform, sessionPlayer, null);

        // Share
        if (shareButton != null)
        {
            // Sharing needs an integration service that reports it can share. Otherwise the button
            // is disabled. The shared value is the hero's level read at click time.
            if (Session.IntegrationService != null && Session.IntegrationService.CanShare())
            {
                UIEventListener.Get(shareButton.gameObject).onClick = delegate(GameObject a)
                {
                    Session.IntegrationService.ShareLevelUp(sessionPlayer.HeroLevel[sessionPlayer.HeroMonster].GetValue());
                };
            }
            else
            {
                Utils.SetEnabled(shareButton.transform, false);
            }
        }
    }


    // Levelup mesh
    public void ShowLevelUpParticles()
    {
        // Any earlier effect is destroyed first. The new one sits at the hero's origin and
        // destroys itself when the TweenScale in its children finishes.
        if (levelUpParticles != null)
        {
            Destroy(levelUpParticles);
        }

        levelUpParticles = Instantiate(LevelUpParticlesMeshPrefab) as GameObject;
        levelUpParticles.transform.parent = The.Players.Local.Hero.transform;
        levelUpParticles.transform.localPosition = new Vector3(0, 0, 0);
        levelUpParticles.GetComponentInChildren<TweenScale>().onFinished = delegate(UITweener a) { Destroy(levelUpParticles); };
    }

    public void SetSessionPlayer(SessionPlayer player)
    {
        sessionPlayer = player;
    }

    internal void DrawSkills()
    {
        // Zero hide time removes the old buttons at once and clears the list, so repeated redraws
        // don't pile up duplicates.
        TerminateChildren(null, 0);

        levelLabel.text = sessionPlayer.HeroLevel[sessionPlayer.HeroMonster].GetValue().ToString();
        skillLabel.text = sessionPlayer.SkillPoints[sessionPlayer.HeroMonster].GetValue().ToString();

        int shownSkills = 0;
        foreach (var kind in sessionPlayer.GetSkillsForUpgrade())
        {
            if (ExpSetup.ShowInUI(kind))
            {
                // SetSessionPlayer must come before SetSkillKind, because SetSkillKind calls
                // SetSkillInfo, which reads the player's levels. The position index counts only
                // shown skills, so the slots have no gaps. Each button starts disabled until
                // EnableButtons turns it on.
                SkillUpgradeButton skillUpgradeButton = NGUITools.AddChild(innerPanel.gameObject, skillUpgradeButtonPrefab).GetComponent<SkillUpgradeButton>();
                skillUpgradeButton.SetSessionPlayer(sessionPlayer);
                skillUpgradeButton.SetPanel(this);
                skillUpgradeButton.SetPositionIndex(shownSkills);
                skillUpgradeButton.SetSkillKind(kind);
                skillUpgradeButtons.Add(skillUpgradeButton);
                skillUpgradeButton.Disable();
                shownSkills++;
            }
        }

        // When nothing can be upgraded, the panel closes and the skill info popup opens instead.
        if (shownSkills == 0)
        {
            Terminate();

            StringBuilder builder = new StringBuilder();
            foreach (var pair in ExpSetup.Skills)
            {
                if (ExpSetup.ShowInUI(pair.Key))
                {
                    var kind = pair.Key;
                    int curLevel = (int)sessionPlayer.CurrentHeroSkillLevel[kind];
                    int maxLevel = ExpSetup.Skills[kind].MaxLevel;
                    builder.AppendLine(curLevel + "/" + maxLevel + " [00FFFF]" + Localization.Localize(kind.ToString()) + "[-] - " + Localization.Localize("HeroStat" + kind));
                }
            }

            GuiBase.OpenSkillInfoPopup(transform, sessionPlayer, null);
        }
    }

    /// <summary>
    /// A button calls this after an upgrade while points remain. The labels are refreshed, and
    /// EnableButtons then rebuilds the whole button set.
    /// </summary>
    internal void ReDrawSkills()
    {
        levelLabel.text = sessionPlayer.HeroLevel[sessionPlayer.HeroMonster].GetValue().ToString();
        skillLabel.text = sessionPlayer.SkillPoints[sessionPlayer.HeroMonster].GetValue().ToString();

        foreach (SkillUpgradeButton skillUpgradeButton in skillUpgradeButtons)
        {
            skillUpgradeButton.SetSkillInfo();
        }

        EnableButtons();
    }

    /// <summary>
    /// Rebuilds and then enables. Enable only reactivates buttons below max level while points
    /// remain, so the others stay dimmed at 0.7 alpha.
    /// </summary>
    private void EnableButtons()
    {
        DrawSkills();
        foreach (SkillUpgradeButton skillUpgradeButton in skillUpgradeButtons)
        {
            skillUpgradeButton.Enable();
        }
    }

    /// <summary>
    /// Used after the last point is spent. The picked button is skipped so its own exit animation
    /// keeps running.
    /// </summary>
    public void Disable(SkillUpgradeButton pickedUpgradeButton)
    {
        foreach (SkillUpgradeButton skillUpgradeButton in skillUpgradeButtons)
        {
            if (skillUpgradeButton != pickedUpgradeButton)
            {
                skillUpgradeButton.Disable();
            }
        }
    }

    /// <summary>
    /// The picked button is not destroyed here because TerminateUp already schedules its
    /// destruction. The list is cleared anyway.
    /// </summary>
    private void TerminateChildren(SkillUpgradeButton pickedUpgradeButton, float hideTime)
    {
        foreach (SkillUpgradeButton skillUpgradeButton in skillUpgradeButtons)
        {
            if (skillUpgradeButton != pickedUpgradeButton)
            {
                skillUpgradeButton.TerminateDown(hideTime);
            }
        }
        skillUpgradeButtons.Clear();
    }

    /// <summary>
    /// Entry for the close button and early exits. Unlike the two-argument form, it also removes
    /// the level-up effect.
    /// </summary>
    public void Terminate()
    {
        if (levelUpParticles != null)
        {
            Destroy(levelUpParticles);
        }

        Terminate(null, 0);
    }

    public void Terminate(SkillUpgradeButton pickedUpgradeButton, float terminateTime)
    {
        // The game GUI, the pause and the previous UI status are restored only outside network
        // games, and only when game logic exists.
        if (Session.GameType != GameType.Network && The.gameLogic != null)
        {
            The.gameLogic.gui.ShowGameGUI();
            The.gameLogic.PopPause();

            if (prevStatus != null)
            {
                The.ui.uiStatus = prevStatus;
            }
        }

        // The fades take 0.3 s, but the panel is destroyed after terminateTime. With 0 it
        // disappears at the end of the frame before the fade shows. From TerminateUp, 0.7 s lets
        // the fade finish.
        TweenAlpha.Begin(gameObject, 0.3f, 0);
        TweenAlpha.Begin(innerPanel.gameObject, 0.3f, 0);

        TerminateChildren(pickedUpgradeButton, 0.3f);

        Destroy(gameObject, terminateTime);

        Music.RestorePrevious();
    }
}
