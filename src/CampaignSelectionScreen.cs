/*
 * Shows up to three campaign buttons and, depending on which public entry point is called, wires
 * each unlocked button to create a new profile, start singleplayer, or reset and switch campaigns.
 * ManualAwake must run first: it builds the Campaigns map from enum to button, and the other
 * methods look buttons up there and skip campaigns that have none. All three entry points go
 * through ShowCampaignsAndSetCallback. It reads the save once for star counts, unlock and
 * completion markers, while CampaignSetup.Campaigns decides visibility and coming-soon badges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CampaignSelectionScreen : IngamePopup
{
    internal MainMenu mainMenu;
    public GameObject campaign1;
    public GameObject campaign2;
    public GameObject campaign3;
    Dictionary<Campaign, GameObject> Campaigns;
    public GameObject backButton;

    /// <summary>
    /// Normalized UV regions of one shared texture: three columns, each a third wide, in its upper
    /// half. DemoCampaign gets the third column, the same as AliensCampaign, since both take the
    /// third button.
    /// </summary>
    readonly Dictionary<Campaign, Rect> CampaignsRect = new Dictionary<Campaign, Rect>{
        {Campaign.HumanCampaign, new Rect(0,.5f,.333f,.5f) },
        {Campaign.NatureCampaign, new Rect(.333f,.5f,.333f,.5f) },
        {Campaign.AliensCampaign, new Rect(.667f,.5f,.333f,.5f) },
        {Campaign.DemoCampaign, new Rect(.667f,.5f,.333f,.5f) },
    };
    static Action<Campaign> campaignCompletedAction;


    protected override void ManualAwake()
    {
        UIEventListener.Get(backButton).onClick = GoToMain;

        // The third button stands for DemoCampaign when the allowed list holds it, otherwise for
        // AliensCampaign, so the map holds exactly three entries either way.
        if (GlobalSetup.AllowedCampaigns.Contains(Campaign.DemoCampaign))
        {
            Campaigns = new Dictionary<Campaign, GameObject>{
                {Campaign.HumanCampaign, campaign1},
                {Campaign.NatureCampaign, campaign2},
                {Campaign.DemoCampaign, campaign3},
            };
        }
        else
        {
            Campaigns = new Dictionary<Campaign, GameObject>{
                {Campaign.HumanCampaign, campaign1},
                {Campaign.NatureCampaign, campaign2},
                {Campaign.AliensCampaign, campaign3},
            };
        }
        foreach (var keyValue in Campaigns)
        {
            // Each label's localization key is the enum name, for example HumanCampaign.
            keyValue.Value.transform.FindChild("Label").GetComponent<UILocalize>().key = keyValue.Key.ToString();
        }
    }

    void GoToMain(GameObject go)
    {
        if (mainMenu != null)
        {
            mainMenu.SetState(MainMenu.MainMenuState.Main);
        }
        Close();
    }

    /// <summary>
    /// Builds a fresh save for the chosen campaign and makes it both Session.Save and
    /// Session.sessionPlayer. It then fixes the difficulty at Insane and applies the gold bonus,
    /// and soft-saves before loading the next screen, so the soft save holds the finished setup.
    /// </summary>
    private void CreateProfileWithCampaign(Campaign campaign)
    {
        JsonHelper.ClearHacking();
        Session.GameType = GameType.Campaign;
        var data = SessionPlayer.CreateDefaultSave(campaign);
        Session.Save = Session.sessionPlayer = data;
        data.SetupForCampaign(campaign);
        data.DifficultyLevel = DifficultyLevel.Insane;
        data.ApplyGoldBonus();

        Session.SoftSave();
        data.LoadUpgradeScreenOrLevel();
    }

    void SetCampaignButtonCallback(Campaign campaign, Action<Campaign> action)
    {
        if (Campaigns.ContainsKey(campaign))
        {
            // Assigning onClick replaces any earlier handler, so calling another entry point
            // rewires the buttons; the lambda ignores the clicked object and passes the captured
            // campaign.
            UIEventListener.Get(Campaigns[campaign]).onClick = a =>
            {
                action(campaign);
            };
        }
    }

    void SetCompletedCampaign(Campaign campaign)
    {
        if (Campaigns.ContainsKey(campaign))
            NGUITools.SetActive(Campaigns[campaign].transform.FindChild("Completed").gameObject, true);
    }

    void SetComingSoon(Campaign campaign)
    {
        if (Campaigns.ContainsKey(campaign))
        {
            var comingSoon = Campaigns[campaign].transform.FindChild("ComingSoon");
            if (comingSoon != null)
                NGUITools.SetActive(comingSoon.gameObject, true);
        }
    }

    public void CreateProfileAndSelectCampaign()
    {
        ShowCampaignsAndSetCallback(CreateProfileWithCampaign);
    }

    public void StartSingleplayer()
    {
        ShowCampaignsAndSetCallback(Session.StartSingleplayerWithCampaign);
    }

    private void EnableCampaign(Campaign c1)
    {
        if (Campaigns.ContainsKey(c1))
        {
            Campaigns[c1].collider.enabled = true;
            NGUITools.SetActive(Campaigns[c1].transform.FindChild("Button").gameObject, true);
            // Disabling and re-enabling the image button makes Unity run its OnDisable and
            // OnEnable again now that the collider and Button child are active.
            Campaigns[c1].transform.GetComponent<UIImageButton>().enabled = false; 
            Campaigns[c1].transform.GetComponent<UIImageButton>().enabled = true;
            Campaigns[c1].transform.FindChild("Texture").GetComponent<UITexture>().uvRect = CampaignsRect[c1];
        }
    }

    public void ResetCampaign()
    {
        ShowCampaignsAndSetCallback(newCampaign =>
                                        {
                                            // When LoadSave returns null the click does nothing.
                                            var player = Session.LoadSave();
                                            if (player!=null)
                                            {
                                                Session.GameType = GameType.Campaign;

                                                // The campaign's progress is reset before it is made
                                                // current, then the player becomes the session
                                                // player and the next screen loads.
                                                player.ResetCampaign(newCampaign);
                                                player.ChangeCampaign(newCampaign);

                                                Session.SoftSave();
                                                Session.sessionPlayer = player;
                                                Session.sessionPlayer.LoadUpgradeScreenOrLevel();
                                            }
                                        });
    }

    void ShowCampaignsAndSetCallback(Action<Campaign> callback)
    {
        var save = Session.LoadSave();
        if (save != null)
        {
            foreach (var keyValuePair in Campaigns)
            {
                // Stars show only for unlocked or completed campaigns, as earned-and-bought over
                // total, for example 12 / 45 [star].
                if (save.IsCampaignCompleted(keyValuePair.Key) || save.IsCampaignUnlocked(keyValuePair.Key))
                {
                    var stars = keyValuePair.Value.transform.FindChild("Stars");
                    NGUITools.SetActive(stars.gameObject, true);
                    stars.GetComponent<UILabel>().text = save.GetTotalStarsEarnedAndBought(keyValuePair.Key) + " / " +
                                                         save.GetTotalStars(keyValuePair.Key) + " [star]";
                }
            }
        }

        foreach (var campaignConfig in CampaignSetup.Campaigns.Values)
        {
            var campaign = campaignConfig.Campaign;
            if (Campaigns.ContainsKey(campaign))
            {
                // Buttons not in GlobalSetup.AllowedCampaigns are hidden even if unlocked.
                NGUITools.SetActive(Campaigns[campaign], GlobalSetup.AllowedCampaigns.Contains(campaign));
                if (campaignConfig.ComingSoon)
                {
                    SetComingSoon(campaign);
                }
            }
            
            // A campaign is clickable when the save unlocks it or its config unlocks it by
            // default; without a save only the default rule applies. Locked campaigns get no
            // callback in this call.
            if ((save != null &&save.IsCampaignUnlocked(campaignConfig.Campaign)) || campaignConfig.IsUnlockedByDefault())
            {
                
                EnableCampaign(campaign);
                SetCampaignButtonCallback(campaign, callback);
            }

            if (save != null && save.IsCampaignCompleted(campaignConfig.Campaign))
            {

                SetCompletedCampaign(campaign);
            }
        }
    }

}
