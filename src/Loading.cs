/*
 * Drives the Loading scene: it registers prefabs, sizes the screen, and loads Session.SceneToLoad
 * asynchronously, showing a random localized hint when Session asks for hints.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Loading : LoadingCommon
{

	public List<PrefabConfig> prefabConfig;
    public Transform LoadingPrefab;
    private long initialProgress;
    
	void Start()
	{
		PrefabLibrary.Add(prefabConfig);
        LoadingCommonManualStart();
        // A null SceneToLoad ends Start before hints; an empty one skips the load but still allows
        // hints. Clearing it after starting keeps a later Start from loading it again.
        if (Session.SceneToLoad == null) return;
        if (!string.IsNullOrEmpty(Session.SceneToLoad))
        {
            StartCoroutine(LoadLevelWithProgress(Session.SceneToLoad));
            Session.SceneToLoad = string.Empty;           
        }

        if (Session.ShowHints)
        {
			var TooltipLabel = GuiBase.PanelTop.transform.FindChild("Tooltip").GetComponent<UILabel>();

            string count = Localization.Localize("tooltipCount");
            int maxnum;

            // tooltipCount must localize to an integer N; the int Random.Range excludes its upper
            // bound, so N 5 picks one of tooltip1 through tooltip5.
            if (int.TryParse(count, out maxnum))
            {
                string random_tooltip = Localization.Localize("tooltip" + Random.Range(1, maxnum + 1));
                TooltipLabel.text = random_tooltip;
            }
        }
    }

    public void LoadScene(string scene)
    {
        // Stopping all coroutines first drops any load already running, so only the newest scene
        // load proceeds.
        StopAllCoroutines();
        StartCoroutine(LoadLevelWithProgress(scene));
    }

    void SetProgress(float progress)
    {
        // Maps progress from initialProgress..1 onto the slider; with initialProgress at its
        // default 0 the value passes through unchanged.
        if (Progress != null) Progress.sliderValue = (progress - initialProgress)/(1-initialProgress);
    }

    IEnumerator LoadLevelWithProgress(string levelToLoad)
    {
        bool showStreamProgress = true;
        var loadingTimer = new Timer(7);
        if (Session.ShowHints && !showStreamProgress)
        {
            SetProgress(1);
            DownloadingLabel.GetComponent<UILabel>().text = Localization.Localize("pressAnyKey");
            TweenAlpha tweenAlpha = TweenAlpha.Begin(DownloadingLabel.gameObject, 0.5f, 0);
            tweenAlpha.style = UITweener.Style.PingPong;
            tweenAlpha.from = 1f;
            while (Session.ShowHints && !loadingTimer.IsEnded() && !Input.anyKey)
                yield return null;
        }
        AsyncOperation async = Application.LoadLevelAsync(levelToLoad);
        while (async != null && !async.isDone)
        {
            if (showStreamProgress)
                SetProgress(showStreamProgress ? 0.5f + async.progress / 2f : async.progress);
            Ping.SetLoadingProgress(showStreamProgress ? async.progress * 0.9f : (0.5f + async.progress * 0.5f) * 0.9f);
            yield return null;
        }
    }

    void OnGUI()
	{
		if(Application.loadedLevelName == "Loading")
		{
			Session.PrintErrors();
		}
	}
}
