/*
 * Shows and hides cinematic letterbox mode. AddCinematicLines tweens the bottom button panels
 * down, hides the tier button, slides in a skip button and raises a bottom bar;
 * RemoveCinematicLines puts the panels back and hides the whole object. GetDialogPanel turns the
 * mode on if needed and closes the previous dialog cloud before adding a new one. cinematicEnabled
 * tracks the mode and is cleared when the object is disabled or destroyed.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour
{
    public GameObject cinematicLineUpPanel;
    public GameObject cinematicLineDownPanel;
    DialogCloudCinematic dialogPanel;
    public UISprite cinematicLineUpSprite;
    public UISprite cinematicLineDownSprite;
    public UIButton cinematicSkipButton;

    public GameObject dialogCloudPanel;
    public DialogCloudCinematic dialogCloudCinematicPrefab;
    internal bool cinematicEnabled;
    float cameraH;

    /// <summary>
    /// Distance in UI units that the bottom button panels drop while cinematic lines are shown.
    /// </summary>
    internal int SpellButtonCameraOverflow
    {
        get { return 26; }
    }

    void Start()
    {
        UIEventListener.Get(cinematicSkipButton.gameObject).onClick = SkipCinematics;
        RemoveDialogPanel();
        ResizeLines();

    }

    void OnDestroy()
    {
        cinematicEnabled = false;
    }

    void OnDisable()
    {
        cinematicEnabled = false;
    }

    public void RemoveCinematicLines(bool instant = false)
    {
        cinematicEnabled = false;
        NGUITools.SetActive(gameObject, false);
        The.gameLogic.gui.bottomButtonPanelLeft.localPosition = new Vector3(0, 0, -40);
        The.gameLogic.gui.bottomButtonPanelRight.localPosition = new Vector3(0, 0, -40);
        The.gameLogic.gui.bottomButtonPanel.localPosition = new Vector3(0, 0, 40);

        if (The.gameLogic.gui.tierButton != null)
        {
            NGUITools.SetActive(The.gameLogic.gui.tierButton.gameObject, true);
        }

        // Removing leftover TweenPosition components keeps an unfinished tween from moving the
        // panels away from the positions just set.
        Destroy(The.gameLogic.gui.bottomButtonPanelLeft.GetComponent<TweenPosition>());
        Destroy(The.gameLogic.gui.bottomButtonPanelRight.GetComponent<TweenPosition>());
        Destroy(The.gameLogic.gui.bottomButtonPanel.GetComponent<TweenPosition>());
    }

    internal void ResizeLines()
    {
        if (The.gameLogic != null)
        {
            cameraH = The.gameLogic.gui.GetCameraHeight();
        }
        else
        {
            // Fallback bar height when there is no game logic to ask for the camera height.
            cameraH = 150;
        }
        // The extra 4 and 2 units make the bar slightly larger than the screen width and camera
        // height.
        cinematicLineDownSprite.transform.localScale = new Vector2(GuiBase.screenWidth / GuiBase.resizeKoef + 4, cameraH / GuiBase.resizeKoef + 2);
    }

    void RemoveDialogPanel()
    {
        if (dialogPanel != null)
        {
            dialogPanel.GetComponent<SimpleDialog>().Close();
        }
    }

    public void AddCinematicLines(bool instant)
    {
        RemoveDialogPanel();
        cinematicEnabled = true;
        float animationTime = .05f;
        if (instant)
        {
            // Instant mode still tweens, over a near-zero duration, so the same end positions are
            // reached through the same code.
            animationTime = 0.001f;
        }

        var tweenBL = TweenPosition.Begin(The.gameLogic.gui.bottomButtonPanelLeft.gameObject, animationTime, new Vector3(0, -SpellButtonCameraOverflow, 0));
        tweenBL.method = UITweener.Method.EaseInOut;
        var tweenBR = TweenPosition.Begin(The.gameLogic.gui.bottomButtonPanelRight.gameObject, animationTime, new Vector3(0, -SpellButtonCameraOverflow, 0));
        tweenBR.method = UITweener.Method.EaseInOut;
        // The middle panel also moves to z 33, while the side panels go to z 0.
        var tweenB = TweenPosition.Begin(The.gameLogic.gui.bottomButtonPanel.gameObject, animationTime, new Vector3(0, -SpellButtonCameraOverflow, 33));
        tweenB.method = UITweener.Method.EaseInOut;

        if (The.gameLogic.gui.tierButton != null)
        {
            NGUITools.SetActive(The.gameLogic.gui.tierButton.gameObject, false);
        }

        // The skip button slides from 64 to 2 units past the half-screen corner.
        var tweenSkip = TweenPosition.Begin(cinematicSkipButton.gameObject, animationTime, new Vector2(GuiBase.ScreenWidthDiv2 / GuiBase.resizeKoef + 2, GuiBase.ScreenHeightDiv2 / GuiBase.resizeKoef + 2));
        tweenSkip.from = new Vector2(GuiBase.ScreenWidthDiv2 / GuiBase.resizeKoef + 64, GuiBase.ScreenHeightDiv2 / GuiBase.resizeKoef + 64);
        NGUITools.SetActive(cinematicSkipButton.gameObject, true);

        // The bar starts cameraH below its end position and rises to the bottom screen edge.
        cinematicLineDownPanel.transform.localPosition = new Vector3(0, -GuiBase.ScreenHeightDiv2 / GuiBase.resizeKoef - cameraH);
        NGUITools.SetActive(cinematicLineDownPanel, true);
        var pos = TweenPosition.Begin(cinematicLineDownPanel.gameObject, animationTime, new Vector3(0, -GuiBase.ScreenHeightDiv2 / GuiBase.resizeKoef));
        pos.method = UITweener.Method.EaseOut;

        NGUITools.SetActive(gameObject, true);
    }

    private void SkipCinematics(GameObject go)
    {
        // Running both game and Unity time at 10x speeds through what remains while the dialog
        // session is skipped.
        The.gameLogic.GameTimeScale = Time.timeScale = 10f;
        Dialogs.SkipCurrentSession();
    }

    public DialogCloudCinematic GetDialogPanel()
    {
        if (!cinematicEnabled)
        {
            AddCinematicLines(false);
        }
        RemoveDialogPanel();
        dialogPanel = NGUITools.AddChild(dialogCloudPanel, dialogCloudCinematicPrefab.gameObject).GetComponent<DialogCloudCinematic>();
        // The new cloud starts fully transparent.
        dialogPanel.GetComponent<UIPanel>().alpha = 0;
        return dialogPanel;
    }
}
