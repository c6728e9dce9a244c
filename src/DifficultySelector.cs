/*
 * Fills a popup that lets the player pick a difficulty for one level, or buy the stars still
 * missing to unlock it. SetLevel stores the level and an optional callback, then Init rebuilds
 * every label, visibility flag and click handler from the player's current progress. When the
 * player is short of stars, only the buy button is usable. Its handler converts rubies to stars
 * and reruns Init, so the same popup can switch to the difficulty buttons. Each difficulty click
 * writes the chosen difficulty to the session player before running the callback or loading the
 * level.
 */
using System;
using UnityEngine;

public class DifficultySelector : IngamePopup
{
    /// <summary>
    /// Level the popup is showing; SetLevel sets it, and every handler that Init attaches reads it.
    /// </summary>
    internal LevelConfig currentLevel;
    /// <summary>
    /// Callback run after a difficulty is picked; when it is null, the handlers fall back to
    /// Session.LoadLevel.
    /// </summary>
    private Action action;
    /// <summary>
    /// Must be assigned before SetLevel, because Init reads its stars and campaign without a null
    /// check.
    /// </summary>
    internal SessionPlayer localPlayer;

    public GameObject buyStarsButton;
    public Transform easyButton;
    public Transform normalButton;
    public Transform hardButton;
    public Transform madButton;
    public UILabel levelNameLabel;
    public UILabel starsCountLabel;
    public UILabel oneTimeLabel;

    /// <summary>
    /// Stores the level and the callback, then rebuilds the whole popup. A null onChosen makes each
    /// difficulty button load the level through Session.LoadLevel.
    /// </summary>
    public void SetLevel(LevelConfig levelConfig, Action onChosen)
    {
        currentLevel = levelConfig;
        action = onChosen;
        Init();
    }

    /// <summary>
    /// Rebuilds the popup from scratch and can run more than once. Every onClick is assigned with =
    /// rather than added, so rerunning Init after a ruby purchase replaces the handlers instead of
    /// stacking them.
    /// </summary>
    void Init()
    {
        string currLevelName = currentLevel.Name;
        if (localPlayer.IsStarsEnoughtForLevel(currLevelName, localPlayer.CurrentCampaign))
        {
            // Shows earned-plus-bought stars over the stars the level needs, wrapped in an NGUI
            // color tag that [-] closes; the short-of-stars branch below uses a different color
            // code.
            starsCountLabel.text = "[" + "00dd00" + "]" + localPlayer.GetTotalStarsEarnedAndBought(localPlayer.CurrentCampaign) + "[-] / " +
                                   CampaignSetup.Campaigns[localPlayer.CurrentCampaign].GetNeededStartForLevel(currentLevel.Index) + " [star]";

            NGUITools.SetActive(easyButton.gameObject, true);
            NGUITools.SetActive(normalButton.gameObject, true);
            NGUITools.SetActive(hardButton.gameObject, true);
            NGUITools.SetActive(madButton.gameObject, true);
            NGUITools.SetActive(oneTimeLabel.gameObject, true);
            NGUITools.SetActive(buyStarsButton.gameObject, false);
        }
        else
        {
            // The star shortfall is priced in rubies and rounded up: with 3 stars missing and a
            // ratio of 2, neededRuby is 6, and the label shows 6 rubies for 3 stars. The click
            // handler below captures neededRuby.
            int neededStars = CampaignSetup.Campaigns[localPlayer.CurrentCampaign].GetNeededStartForLevel(currentLevel.Index) - localPlayer.GetTotalStarsEarnedAndBought(localPlayer.CurrentCampaign);
            int neededRuby = (int)Mathf.Ceil(neededStars * RubySetup.RubiesToStarRatio);

            NGUITools.SetActive(buyStarsButton, true);
            buyStarsButton.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Localize("UnlockStarsForRuby"), neededRuby, neededRuby / RubySetup.RubiesToStarRatio);
            // On a successful conversion, the resource displays are notified and Init runs again,
            // which rechecks the star total and can reveal the difficulty buttons. On failure, or
            // when there is no integration service, the payment window opens instead.
            UIEventListener.Get(buyStarsButton).onClick = delegate(GameObject obj)
            {
                if (Session.IntegrationService != null && Session.IntegrationService.ConvertRubiesToStars(neededRuby))
                {
                    Session.sessionPlayer.NotifyGoldAndRubies();
                    Init();
                }
                else
                {
                    if (Session.IntegrationService == null)
                        Debug.LogError("Session.IntegrationService raven Nullllllll");
                    GuiBase.OpenPaymentWindow(transform, null);
                } 
            };

            // While the level is locked, no difficulty can be chosen, so the buttons and the
            // one-time label are hidden.
            NGUITools.SetActive(easyButton.gameObject, false);
            NGUITools.SetActive(normalButton.gameObject, false);
            NGUITools.SetActive(hardButton.gameObject, false);
            NGUITools.SetActive(madButton.gameObject, false);
            NGUITools.SetActive(oneTimeLabel.gameObject, false);

            starsCountLabel.text = "[" + "FF0000" + "]" + localPlayer.GetTotalStarsEarnedAndBought(localPlayer.CurrentCampaign) + "[-] / " +
                                   CampaignSetup.Campaigns[localPlayer.CurrentCampaign].GetNeededStartForLevel(currentLevel.Index) + " [star]";
        }

        // Endless levels show the player's next endless number instead of a per-level localized
        // name.
        if (currentLevel.EndlessIndex > 0)
        {
            levelNameLabel.text = string.Format(Localization.Localize("EndlessLevelIndex"), Session.sessionPlayer.GetNextEndlessLevel());
        }
        else
        {
            levelNameLabel.text = Localization.Localize(currLevelName + "Name");
        }

        // Ends as the rank of the hardest difficulty completed, because each later check
        // overwrites it: Easy and Hard done but not Normal gives 3. A Check mark is hidden for
        // each difficulty not yet completed.
        int completedDifficultyStars = 0;
        if (!Session.sessionPlayer.IsLevelCompletedAt(currLevelName, DifficultyLevel.Easy))
        {
            NGUITools.SetActive(easyButton.FindChild("Check").gameObject, false);
        }
        else
            completedDifficultyStars = 1;

        if (!Session.sessionPlayer.IsLevelCompletedAt(currLevelName, DifficultyLevel.Normal))
        {
            NGUITools.SetActive(normalButton.FindChild("Check").gameObject, false);
        }
        else
            completedDifficultyStars = 2;

        if (!Session.sessionPlayer.IsLevelCompletedAt(currLevelName, DifficultyLevel.Hard))
        {
            NGUITools.SetActive(hardButton.FindChild("Check").gameObject, false);
        }
        else
            completedDifficultyStars = 3;

        if (!Session.sessionPlayer.IsLevelCompletedAt(currLevelName, DifficultyLevel.Insane))
        {
            NGUITools.SetActive(madButton.FindChild("Check").gameObject, false);
        }
        else
            completedDifficultyStars = 4;

        easyButton.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize(DifficultyLevel.Easy.ToString());
        normalButton.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize(DifficultyLevel.Normal.ToString());
        hardButton.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize(DifficultyLevel.Hard.ToString());
        madButton.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize(DifficultyLevel.Insane.ToString());

        // Stars still to earn for each difficulty are its rank minus completedDifficultyStars,
        // floored at zero: with completedDifficultyStars at 2, Easy and Normal offer 0, Hard
        // offers 1 and Insane offers 2. The gold figure comes from GetWinGoldEveryWin.
        easyButton.FindChild("RewardLabel").GetComponent<UILabel>().text = string.Format(Localization.Localize("LevelReward"), Utils.Multiply("[star]", Math.Max(0, 1 - completedDifficultyStars)), Session.sessionPlayer.GetWinGoldEveryWin(DifficultyLevel.Easy, currentLevel));
        normalButton.FindChild("RewardLabel").GetComponent<UILabel>().text = string.Format(Localization.Localize("LevelReward"), Utils.Multiply("[star]", Math.Max(0, 2 - completedDifficultyStars)), Session.sessionPlayer.GetWinGoldEveryWin(DifficultyLevel.Normal, currentLevel));
        hardButton.FindChild("RewardLabel").GetComponent<UILabel>().text = string.Format(Localization.Localize("LevelReward"), Utils.Multiply("[star]", Math.Max(0, 3 - completedDifficultyStars)), Session.sessionPlayer.GetWinGoldEveryWin(DifficultyLevel.Hard, currentLevel));
        madButton.FindChild("RewardLabel").GetComponent<UILabel>().text = string.Format(Localization.Localize("LevelReward"), Utils.Multiply("[star]", Math.Max(0, 4 - completedDifficultyStars)), Session.sessionPlayer.GetWinGoldEveryWin(DifficultyLevel.Insane, currentLevel));

        // One-time gold labels appear only until the level is completed at any difficulty. After
        // that the window background shrinks from 420 to 362 high and moves up to fit the missing
        // row.
        if (!Session.sessionPlayer.IsLevelCompleted(currLevelName))
        {
            easyButton.FindChild("OneTimeButton").FindChild("RewardLabel").GetComponent<UILabel>().text = "+" + Session.sessionPlayer.GetLeftWinGoldOnce(DifficultyLevel.Easy, currentLevel) + " [gold]";
            normalButton.FindChild("OneTimeButton").FindChild("RewardLabel").GetComponent<UILabel>().text = "+" + Session.sessionPlayer.GetLeftWinGoldOnce(DifficultyLevel.Normal, currentLevel) + " [gold]";
            hardButton.FindChild("OneTimeButton").FindChild("RewardLabel").GetComponent<UILabel>().text = "+" + Session.sessionPlayer.GetLeftWinGoldOnce(DifficultyLevel.Hard, currentLevel) + " [gold]";
            madButton.FindChild("OneTimeButton").FindChild("RewardLabel").GetComponent<UILabel>().text = "+" + Session.sessionPlayer.GetLeftWinGoldOnce(DifficultyLevel.Insane, currentLevel) + " [gold]";


            transform.FindChild("WindowBack").localPosition = new Vector2(0f, -21f);
            transform.FindChild("WindowBack").localScale = new Vector2(700f, 420f);
        }
        else
        {
            NGUITools.SetActive(easyButton.FindChild("OneTimeButton").gameObject, false);
            NGUITools.SetActive(normalButton.FindChild("OneTimeButton").gameObject, false);
            NGUITools.SetActive(hardButton.FindChild("OneTimeButton").gameObject, false);
            NGUITools.SetActive(madButton.FindChild("OneTimeButton").gameObject, false);
            NGUITools.SetActive(oneTimeLabel.gameObject, false);

            transform.FindChild("WindowBack").localPosition = new Vector2(0f, 8f);
            transform.FindChild("WindowBack").localScale = new Vector2(700f, 362f);
        }


        // The difficulty is written to the session player before the callback runs, so the
        // callback or Session.LoadLevel sees the choice.
        UIEventListener.Get(easyButton.gameObject).onClick = delegate(GameObject obj)
        {
            Session.sessionPlayer.DifficultyLevel = DifficultyLevel.Easy;
            if (action != null)
                action();
            else
                Session.LoadLevel(currentLevel);
        };

        UIEventListener.Get(normalButton.gameObject).onClick = delegate(GameObject obj)
        {
            Session.sessionPlayer.DifficultyLevel = DifficultyLevel.Normal;
            if (action != null)
                action();
            else
                Session.LoadLevel(currentLevel);
        };

        UIEventListener.Get(hardButton.gameObject).onClick = delegate(GameObject obj)
        {
            Session.sessionPlayer.DifficultyLevel = DifficultyLevel.Hard;
            if (action != null)
                action();
            else
                Session.LoadLevel(currentLevel);
        };

        UIEventListener.Get(madButton.gameObject).onClick = delegate(GameObject obj)
        {
            Session.sessionPlayer.DifficultyLevel = DifficultyLevel.Insane;
            if (action != null)
                action();
            else
                Session.LoadLevel(currentLevel);
        };
    }
}
