/*
 * The end-of-level screen after a lost game, offering quit, prepare and restart according to flags
 * from SetAllowedActions, which must run before Start reads them. Start plays a two-phase
 * entrance. First the logo shrinks from 12x scale to normal while its text and the backdrop fade
 * in. Then the buttons slide in from the screen edges, the logo moves up and the stats window
 * rises into place. Each exit calls gameLogic.OnQuit before loading the main menu, the upgrade
 * screen or the level again.
 */
using UnityEngine;

public class LoseScreen : MonoBehaviour
{
	public UIButton RestartButton = null;
    public UIButton PrepareButton = null;
    public UIButton QuitButton = null;
    public Transform Logo = null;
	public Transform StatsWindow = null;

    private bool quit;
    private bool prepare;
    private bool restart;

    internal void SetAllowedActions(bool prepare, bool quit, bool restart)
    {
        this.prepare = prepare;
        this.quit = quit;
        this.restart = restart;
    }
	
	
	internal void SetFinishState(FinishState finishState)
	{	
		
	}
	
	void RestartFromLoseScreen()
	{
		Debug.Log("Restarting level from Lose screen!");
		
		// Restarts only if a life remains (without the integration service no life is counted). Otherwise the life and VIP
		// popup is shown.
		if (Session.IntegrationService == null || Session.IntegrationService.Get(WealthType.LIVES) > 0)
		{
			The.gameLogic.OnQuit();
            Session.LoadGameLevel();
		}
        else
        {
			GuiBase.ShowLifeAndVipPopup(this.transform, null);
        }
	}
	
	// Use this for initialization
	void Start()
	{
		transform.localPosition = new Vector3(0, 0, -200);
		transform.localRotation = Quaternion.Euler(0, 0, 0);
		
		// Quit sits at -290, below restart, when both are allowed, and takes restart's place at
		// -230 otherwise. Its slide-in target uses the same rule.
		QuitButton.transform.localPosition = new Vector3(GuiBase.screenWidth, restart && quit ? -290 : -230, 0);
	    PrepareButton.transform.localPosition = new Vector3(GuiBase.screenWidth, -290, 0);
        RestartButton.transform.localPosition = new Vector3(-GuiBase.screenWidth, -230, 0);
		
		// The stats window starts one screen height below and the logo at 12x scale in the centre;
		// the first tween phase starts from these values.
		StatsWindow.localPosition = new Vector3(0, -GuiBase.screenHeight, 0);
		
		Logo.localPosition = new Vector3(0, 0, 0);
		Logo.localScale = new Vector3(12, 12, 12);
		
		var firstTime = 0.5f;
		var logo2nd = 1.0f;
		
		var logoTextTween = TweenAlpha.Begin(Logo.Find("Text").gameObject, firstTime, 1);
		logoTextTween.from = 0;
		
		// The backdrop fades in only to half opacity.
		var backTween = TweenAlpha.Begin(transform.Find("Back").gameObject, firstTime, 0.5f);
		backTween.from = 0;
		
		var logoBigAnim = TweenScale.Begin(Logo.gameObject, firstTime, new Vector3(1.0f, 1.0f, 1.0f));
		logoBigAnim.method = UITweener.Method.EaseIn;
		// The second phase starts when the logo shrink ends, and its one-second tweens move
		// everything to its final place.
		logoBigAnim.onFinished = delegate(UITweener tween)
		{
			var quitTween = TweenPosition.Begin(QuitButton.gameObject, logo2nd, new Vector3(0, restart && quit ? -290 : -230, 0));
			quitTween.method = UITweener.Method.EaseInOut;

            var restartTween = TweenPosition.Begin(RestartButton.gameObject, logo2nd, new Vector3(0, -230, 0));
            restartTween.method = UITweener.Method.EaseInOut;
            var prepareTween = TweenPosition.Begin(PrepareButton.gameObject, logo2nd, new Vector3(0, -290, 0));
            prepareTween.method = UITweener.Method.EaseInOut;
			
			var logoTween = TweenPosition.Begin(tween.gameObject, logo2nd, new Vector3(0, 270, 0));
			logoTween.method = UITweener.Method.EaseInOut;
			
			var statsTween = TweenPosition.Begin(StatsWindow.gameObject, logo2nd, new Vector3(0, 0, 0));
			statsTween.method = UITweener.Method.EaseInOut;
		};

        var statsLabel = StatsWindow.Find("Label").GetComponent<UILabel>();
        // Stats come from the session player when there is one, otherwise from the local player.
        // With no game info the label keeps its text.
        var gameInfo = Session.sessionPlayer != null ? Session.sessionPlayer.gameInfo : The.Players.Local.gameInfo;
        if (gameInfo != null)
        {
            statsLabel.text = gameInfo.GenerateStats();
        }

        UIEventListener.Get(QuitButton.gameObject).onClick = delegate(GameObject go)
        {
            The.gameLogic.OnQuit();
            Session.LoadScene("MainMenu");
        };
        UIEventListener.Get(PrepareButton.gameObject).onClick = delegate(GameObject go)
        {
            The.gameLogic.OnQuit();
            Session.LoadScene("UpgradeScreen");
        };

		UIEventListener.Get(RestartButton.gameObject).onClick = delegate(GameObject go)
		{
            RestartFromLoseScreen();
		};

        // Visibility is set last, so hidden buttons still get their tweens and handlers.
        NGUITools.SetActive(QuitButton.gameObject, quit);
        NGUITools.SetActive(RestartButton.gameObject, restart);
        NGUITools.SetActive(PrepareButton.gameObject, prepare);
	}
}
