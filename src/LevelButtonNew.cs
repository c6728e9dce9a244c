/*
 * Draws one level node on the world map and starts that level when it is clicked. Awake caches the
 * child widgets and calls SetLevelIndex. In play, SetLevelIndex picks one of four looks
 * (completed, unlocked, endless, locked) from the session player's progress; in the editor it
 * draws a fixed preview and sizes the collider. Because the class runs in edit mode, Update
 * repeats the preview on each editor frame, so inspector changes show at once. OnClick hands the
 * level to the difficulty selector or loads it directly with its default difficulty.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelButtonNew : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector; SetLevelIndex also overwrites it during play.
	/// </summary>
	public int levelIndex;
    public bool bossLevel;
    public bool endlessLevel;
    private string levelName;
    LevelConfig currentLevel;
	
	private UISprite icon;
	private UISprite dialogWindow;
	private UILabel label;
	private UISprite starsUndone;
	private UISprite starsDone;
	private Transform dialog;
	private Transform stars;
	private Transform dots;

    /// <summary>
    /// Needs children named Icon, Dialog (with Label and DialogWindow), Stars (with StarsDone and
    /// StarsUndone) and Dots. FindChild returns null for any that are missing, and the calls that
    /// follow would then throw.
    /// </summary>
    void Awake()
    {
		icon = transform.FindChild("Icon").GetComponent<UISprite>();
		dialog = transform.FindChild("Dialog");
		stars = transform.FindChild("Stars");
		dots = transform.FindChild("Dots");
		label = dialog.FindChild("Label").GetComponent<UILabel>();
		dialogWindow = dialog.FindChild("DialogWindow").GetComponent<UISprite>();
		starsDone = stars.FindChild("StarsDone").GetComponent<UISprite>();
		starsUndone = stars.FindChild("StarsUndone").GetComponent<UISprite>();
		SetLevelIndex(levelIndex);
    }
	
	void Update()
	{
		// Runs only in the editor outside play mode, so a running game never calls SetLevelIndex
		// every frame.
		if (Application.isEditor && !Application.isPlaying)
		{
			Debug.Log("Setting level index!");
			SetLevelIndex(levelIndex);
		}
	}

    internal void SetPosition(int j, int i)
    {
    }

    /// <summary>
    /// On hover, the world map shows this level's description. Description 0 is shown on exit and
    /// for the endless node.
    /// </summary>
    public void OnHover(bool isOver)
    {
        UpgradeScreen upgradeScreen = FindObjectOfType(typeof(UpgradeScreen)) as UpgradeScreen;
        if (isOver)
        {
            if(endlessLevel)
                upgradeScreen.worldMap.SetWorldMapDescription(0);
            else
                upgradeScreen.worldMap.SetWorldMapDescription(levelIndex);
        }
        else
        {
            upgradeScreen.worldMap.SetWorldMapDescription(0);
        }
    }

    public void OnClick()
    {
        // The endless node has no fixed level, so one is chosen here and read back from
        // Session.CurrentLevel.
        if (endlessLevel)
        {
            Session.ChooseEndlessLevel();
            currentLevel = Session.CurrentLevel;
        }

        // A level with no default difficulty opens the selector. The selector's buttons set the
        // difficulty before this callback stores the level and loads it.
        if (currentLevel.DefaultDifficulty == DifficultyLevel.None)
        {
            GuiBase.ShowDifficultySelector(currentLevel, delegate
            {
                Session.CurrentLevel = currentLevel;
                Session.LoadGameLevel();
            });
        }
        else
        {
            Session.CurrentLevel = currentLevel;
            Session.sessionPlayer.DifficultyLevel = currentLevel.DefaultDifficulty;

            Session.SaveProgressToServerIfNeeded();

            Session.LoadGameLevel();
        }
    }

    internal void SetLevelIndex(int index)
    {
		if (!Application.isEditor || Application.isPlaying)
		{
			levelName = Session.CurrentCampaign.GetLevelName(index);
	        currentLevel = Session.CurrentCampaign.GetLevelByIndex(index);
	        this.levelIndex = index;
	        
			label.text = string.Format(Localization.Localize("MapLevel"), index);

			// Stars are shown out of four, each 20 units wide: a score of 3 sizes the done strip
			// to 60 and the undone strip to 20. A score of 0 hides the done strip, and a score of
			// 4 hides the undone strip.
			int starCount = 0;
			if (Session.sessionPlayer != null && Session.sessionPlayer.IsLevelCompleted(levelName))
			{
				starCount = Session.ToStars(Session.sessionPlayer.CompletedLevels[levelName]);
			}

			if (starCount > 0)
			{
				starsDone.transform.localScale = new Vector2(20 * starCount, 20);
				NGUITools.SetActive(starsDone.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(starsDone.gameObject, false);
			}

			if (starCount < 4)
			{
				starsUndone.transform.localScale = new Vector2(20 * (4 - starCount), 20);
				NGUITools.SetActive(starsUndone.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(starsUndone.gameObject, false);
			}

			label.enabled = true;

			// Completed levels take precedence over unlocked ones. The third branch shows the
			// endless node only after every level is completed and endless play is enabled for the
			// campaign. Any other node is hidden.
			if(Session.sessionPlayer != null && Session.sessionPlayer.IsLevelCompleted(levelName))
			{
				NGUITools.SetActive(stars.gameObject, true);
				NGUITools.SetActive(dialog.gameObject, true);
				icon.spriteName = "level-map-done";
				GetComponent<UIButton>().hover = new Color(0f, .8f, 1f);
				GetComponent<UIButton>().pressed = new Color(0f, 0.2f, 0.5f);
				dialogWindow.spriteName = "blue-map-dialog";
				
				//dots
				foreach(UISprite dot in dots.GetComponentsInChildren<UISprite>() )
				{
					dot.spriteName = "blue-map-dot";
				}
				
				NGUITools.SetActive(this.gameObject, true);
			}
			else if (Session.sessionPlayer != null && Session.sessionPlayer.IsLevelUnlocked(levelName))
		    {
				if(bossLevel)
				{
					icon.spriteName = "level-map-boss-current";
					icon.MakePixelPerfect();
				}
				else
				{
					icon.spriteName = "level-map-current";
					icon.MakePixelPerfect();	
				}
					
				NGUITools.SetActive(stars.gameObject, false);
				NGUITools.SetActive(dialog.gameObject, true);

				
				dialogWindow.spriteName = "red-map-dialog";
				
				// Both tweens use PingPong with a 1 second duration, so the dialog keeps bobbing
				// toward an offset of 20 and the icon keeps pulsing toward 90 by 72.
				TweenPosition tweenPosition = TweenPosition.Begin(dialog.gameObject, 1f, new Vector2(0f, 20f));
				tweenPosition.style = UITweener.Style.PingPong;
				tweenPosition.method = UITweener.Method.EaseOut;
				
				TweenScale tweenScale = TweenScale.Begin(icon.gameObject, 1f, new Vector2(90f, 72f));
				tweenScale.style = UITweener.Style.PingPong;
				tweenScale.method = UITweener.Method.EaseOut;
				//dots
				foreach(UISprite dot in dots.GetComponentsInChildren<UISprite>() )
				{
					dot.spriteName = "red-map-dot";
				}
				NGUITools.SetActive(this.gameObject, true);
		    }
		    else if (Session.sessionPlayer.AllLevelsCompleted() && endlessLevel && Session.CurrentCampaign.IsEndlessEnabled())
		    {
				label.text = string.Format(Localization.Localize("EndlessLevelIndexSmall"), Session.sessionPlayer.GetNextEndlessLevel());
                icon.spriteName = "level-map-boss-current";

				NGUITools.SetActive(stars.gameObject, false);
				NGUITools.SetActive(dialog.gameObject, true);
				dialogWindow.spriteName = "red-map-dialog";
				TweenPosition tweenPosition = TweenPosition.Begin(dialog.gameObject, 1f, new Vector2(0f, 20f));
				tweenPosition.style = UITweener.Style.PingPong;
				tweenPosition.method = UITweener.Method.EaseOut;
				
				TweenScale tweenScale = TweenScale.Begin(icon.gameObject, 1f, new Vector2(90f, 72f));
				tweenScale.style = UITweener.Style.PingPong;
				tweenScale.method = UITweener.Method.EaseOut;
				
				//dots
				foreach(UISprite dot in dots.GetComponentsInChildren<UISprite>() )
				{
					dot.spriteName = "red-map-dot";
				}
				NGUITools.SetActive(this.gameObject, true);
		    }
		    else
		    {
		        icon.spriteName = "level-map-locked";
		        NGUITools.SetActive(stars.gameObject, false);
		        NGUITools.SetActive(dialog.gameObject, false);
				
				//dots
				foreach(UISprite dot in dots.GetComponentsInChildren<UISprite>() )
				{
					dot.spriteName = "red-map-dot";
					// Locked dots keep the red sprite but at half alpha.
					dot.color = new Color(1f , 1f, 1f, .5f);
				}
		        NGUITools.SetActive(this.gameObject, false);
		    }
		}
		else
		{
			
			//Preview locations in editor only
			NGUITools.SetActive(stars.gameObject, true);
			// The editor preview always shows 2 of 4 stars and the current-level look, whatever
			// the saved progress.
			int completedStars = 2;
			starsDone.transform.localScale = new Vector2(20 * completedStars, 20);
			NGUITools.SetActive(starsDone.gameObject, true);
			
			starsUndone.transform.localScale = new Vector2(20 * (4 - completedStars), 20);
			NGUITools.SetActive(starsUndone.gameObject, true);

			if(bossLevel || endlessLevel)
			{
				icon.spriteName = "level-map-boss-current";
				icon.MakePixelPerfect();
			}
			else
			{
				icon.spriteName = "level-map-current";
				icon.MakePixelPerfect();	
			}
				
			
			NGUITools.SetActive(dialog.gameObject, true);
			dialogWindow.spriteName = "red-map-dialog";
			// Also renames the object and sizes its BoxCollider. Boss and endless nodes get a 130
			// by 120 box centred 10 up; ordinary nodes get a 90 by 100 box centred 20 up.
			if(bossLevel)
			{
				transform.name = "LevelButton" + levelIndex + "Boss";
				transform.GetComponent<BoxCollider>().center = new Vector2(0f, 10f);
				transform.GetComponent<BoxCollider>().size = new Vector2(130f, 120f);
			}
			else if(endlessLevel)
			{
				transform.name = "LevelButtonEndless";
				transform.GetComponent<BoxCollider>().center = new Vector2(0f, 10f);
				transform.GetComponent<BoxCollider>().size = new Vector2(130f, 120f);
			}
			else
			{
				transform.name = "LevelButton" + levelIndex;
				transform.GetComponent<BoxCollider>().center = new Vector2(0f, 20f);
				transform.GetComponent<BoxCollider>().size = new Vector2(90f, 100f);
			}
			
			NGUITools.SetActive(this.gameObject, true);
		}
	}
}
