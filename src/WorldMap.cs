/*
 * Drives the campaign world map screen. Awake instantiates the nature or human map prefab under
 * the draggable panel and finds its level buttons and texture. The other methods use those two
 * fields, so Awake must run first. ManualStart picks a current level, lays the map out for the
 * screen size, fills in the mission text and scrolls to the highest unlocked level. FadeOut and
 * FadeIn dim or restore the map and hide or show its buttons.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class WorldMap : MonoBehaviour
{
    public FriendList friendList;

    public UIDraggablePanel draggablePanel;
    public UIDragPanelContents draggableCollider;
    internal UpgradeScreen upgradeScreen;

    public GameObject HumanMap;
    public GameObject NatureMap;

    public Transform MapOver;
    public Transform PrevButtonBack;

    public UILabel starsCount;
    public UISprite starsProgress;

    public UIScrollBar uiScrollBar;

    public Transform AnchorBottomRight;
    public Transform AnchorBottomLeft;
    public UILabel missionName;
    public UILabel missionDescr;
    public GameObject PrevButton;
    public GameObject NextButton;

    private UITexture currentMapTexture;
    private Transform levelButtons;

    private Transform CurrentMap;

    private void Awake()
    {
        // Any campaign other than NatureCampaign gets the human map.
        if (Session.CurrentCampaign.Campaign == Campaign.NatureCampaign)
            CurrentMap = NGUITools.AddChild(draggablePanel.gameObject, NatureMap).transform;
        else
            CurrentMap = NGUITools.AddChild(draggablePanel.gameObject, HumanMap).transform;

        // Both prefabs need children named "LevelButtons" and "Texture"; other methods use what is
        // found here.
        levelButtons = CurrentMap.FindChild("LevelButtons");
        currentMapTexture = (CurrentMap.FindChild("Texture").GetComponent<UITexture>());

        // Next loads the next unlocked level; Prev goes through upgradeScreen, which is not
        // assigned here and must be set before a click.
        UIEventListener.Get(NextButton).onClick = a => Session.LoadNextUnlockedLevel();
        UIEventListener.Get(PrevButton).onClick =
            a => upgradeScreen.windowPanelUnlock.UpdateHeroScreenButtons();
    }

    internal void updateStarsCount()
    {
        // Earned-and-bought stars are the numerator and the campaign total the denominator: 30 of
        // 75 shows "30/75" and a fill of 0.4.
        int totalStars = Session.sessionPlayer.GetTotalStars(Session.sessionPlayer.CurrentCampaign);
        int totalObtainableStars = Session.sessionPlayer.GetTotalStarsEarnedAndBought(Session.sessionPlayer.CurrentCampaign);

        starsCount.text = totalObtainableStars + "/" + totalStars;
        starsProgress.fillAmount = totalObtainableStars/(float)totalStars;
    }

    /// <summary>
    /// Refreshed each time the map becomes active.
    /// </summary>
    void OnEnable()
    {
        updateStarsCount();
    }

    public void ScrollToLevel(int levelIndex)
    {
        // With all levels completed and endless enabled, index 25 replaces the requested one.
        if (Session.sessionPlayer.AllLevelsCompleted() && Session.CurrentCampaign.IsEndlessEnabled())
            levelIndex = 25;
        
        foreach (LevelButtonNew levelButton in levelButtons.GetComponentsInChildren<LevelButtonNew>())
            if (levelButton.levelIndex == levelIndex)
            {
                // The button's local y is divided by 1536 and negated. Values above 0.75 snap to 1
                // and below 0.25 to 0: y = -768 stays 0.5, and y = -1229 gives 0.8, which becomes
                // 1.
                float scrolValue = -(levelButton.transform.localPosition.y/1536f);

                if (scrolValue > 0.75f)
                    scrolValue = 1f;
                if (scrolValue < 0.25f)
                    scrolValue = 0f;

                // The panel moves up by the scroll value times the screen height, and the clip
                // range shifts by the same offset so the visible area follows. If no button
                // matches the index, nothing changes.
                draggablePanel.transform.localPosition = new Vector2(0,scrolValue * GuiBase.screenHeight);
                draggablePanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -draggablePanel.transform.localPosition.y - GuiBase.ScreenHeightDiv2, GuiBase.screenWidth, GuiBase.screenHeight);
                uiScrollBar.scrollValue = scrolValue;
                break;
            }
    }

    internal void ResizeWorldMap()
    {
        if(friendList != null)
        friendList.Resize();

        // Resets the panel to the top and the scroll bar to 0, which undoes any earlier
        // ScrollToLevel.
        transform.localPosition = new Vector3(0, 0, 150);
        draggablePanel.transform.localPosition = new Vector2(0, 0);
        draggablePanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -GuiBase.ScreenHeightDiv2, GuiBase.screenWidth,
            GuiBase.screenHeight);
        uiScrollBar.scrollValue = 0;
        draggableCollider.transform.localPosition = new Vector3(0, -GuiBase.ScreenHeightDiv2, 10);

        uiScrollBar.transform.localPosition = new Vector3(GuiBase.ScreenWidthDiv2 - 20, -101, 10);

        draggableCollider.transform.localScale = new Vector2(GuiBase.screenWidth, GuiBase.screenHeight);
        draggablePanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -GuiBase.ScreenHeightDiv2, GuiBase.screenWidth,
            GuiBase.screenHeight);

        PrevButtonBack.localScale = new Vector2(GuiBase.screenWidth, PrevButtonBack.localScale.y);

        // Buttons scale with screen width over 1024 and the texture is screen width wide and 1.5
        // times that tall, so both grow together: a 2048 width gives a button scale of 2.
        levelButtons.localScale = new Vector2(GuiBase.screenWidth * 1f / 1024f, GuiBase.screenWidth * 1f / 1024f);
        currentMapTexture.transform.localScale = new Vector2(GuiBase.screenWidth, GuiBase.screenWidth * 1.5f);

        AnchorBottomRight.localScale = new Vector3(GuiBase.resizeKoef, GuiBase.resizeKoef, 1);
        AnchorBottomLeft.localScale = new Vector3(GuiBase.resizeKoef, GuiBase.resizeKoef, 1);
    }

    internal void SetWorldMapDescription(int levelIndex = 0)
    {
        // A given index, or an unfinished campaign, shows a level (index 0 means the next unlocked
        // one); otherwise endless or fallback text is shown.
        if (!Session.sessionPlayer.AllLevelsCompleted() || levelIndex > 0)
        {
            LevelConfig level;
            if (levelIndex == 0)
                level = Session.sessionPlayer.DetectNextUnlockedLevel();
            else
                level = Session.CurrentCampaign.GetLevelByIndex(levelIndex);

            string levelName = Session.CurrentCampaign.GetLevelName(level.Index);

            missionName.text = Localization.Localize(levelName + "Name");
            missionDescr.text = Localization.Localize(levelName + "Descr");
        }
        else if (Session.CurrentCampaign.IsEndlessEnabled())
        {
            missionName.text = String.Format(Localization.Localize("EndlessLevelIndex"), Session.sessionPlayer.GetNextEndlessLevel());
            missionDescr.text = Localization.Localize("EndlessDescription");
        }
        else
        {
            missionName.text = "No next level";
            missionDescr.text = "Lets play multilayer!";
        }
    }

    public void FadeOut()
    {
        NGUITools.SetActive(MapOver.gameObject, false);
        NGUITools.SetActive(levelButtons.gameObject, false);
        // Dims the map to 35% grey; FadeIn restores white, and both minimize the friend list.
        currentMapTexture.color = new Color(0.35f, 0.35f, 0.35f, 1f);
        friendList.Minimize();
    }

    public void FadeIn()
    {
        NGUITools.SetActive(MapOver.gameObject, true);
        NGUITools.SetActive(levelButtons.gameObject, true);
        currentMapTexture.color = new Color(1f, 1f, 1f, 1f);
        friendList.Minimize();
    }

    public void ManualStart()
    {
        if (Session.CurrentLevel == null)
            Session.CurrentLevel = Session.sessionPlayer.DetectNextUnlockedLevel();

        int maxUnlockedLevel = Session.sessionPlayer.GetMaxUnlockedLevel();

        ResizeWorldMap();
        // After all levels are completed 0 is passed, so the description falls to the endless or
        // fallback text; otherwise it describes the highest unlocked level.
        SetWorldMapDescription(Session.sessionPlayer.AllLevelsCompleted() ? 0 : maxUnlockedLevel);
        // Must follow ResizeWorldMap, which resets the scroll position to 0.
        ScrollToLevel(maxUnlockedLevel);
    }
}
