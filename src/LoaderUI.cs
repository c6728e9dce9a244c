/*
 * Drives the Loader scene: it sets up music and project config, then either plays a comic while
 * the MainMenu bundle downloads or shows the loading panel at once. Both paths end in
 * LoadMainMenu, which waits for the ResourceLoadStub, MainMenu and Loading levels while showing
 * byte-based download progress, then loads MainMenu asynchronously with the slider tracking that
 * load. The loadingMainMenu flag is shared by the skip button, the comic's finish callback and the
 * direct path.
 */
using System.Collections;
using UnityEngine;


public class LoaderUI : LoadingCommon
{
    public ProjectConfig ProjectConfig;
    public Comix comixPrefab;
    public GameObject PanelCenter;
    public GameObject SkipButton;
    public GameObject SkipStepButton;

    public MusicConfig MusicConfig;

    Comix comix;
    bool loadingMainMenu;

    void Start()
	{
        PrefabLibrary.AddMusic(MusicConfig);
        Music.Play(MusicTrackKind.Initial);

        GlobalSetup.SetProjectConfig(ProjectConfig);

        LoadingCommonManualStart();

		// Only the Loader scene starts the comic or the menu load; elsewhere Start just sets
		// music, config and screen sizing.
		if(Application.loadedLevelName == "Loader")
        {
            if (comixPrefab != null)
            {
                ShowComix();
                StartCoroutine(ShowSkipButtonCoroutine());
            }
            else
            {
                NGUITools.SetActive(Loading.gameObject, true);
                StartCoroutine(LoadMainMenu());
            } 
		}
    }


    IEnumerator ShowSkipButtonCoroutine()
    {
        // The skip button appears only once the MainMenu bundle is loaded.
        while (!AssetBundleLoader.IsLoaded("MainMenu"))
            yield return null;

        NGUITools.SetActive(SkipButton.gameObject, true);
    }


    IEnumerator LoadMainMenu()
    {
        // Skipping and the comic's finish may both ask; only the first request loads.
        if (loadingMainMenu) yield break;
        loadingMainMenu = true;
        StartLoading();
        yield return StartCoroutine(WaitForLevel("ResourceLoadStub", "MainMenu", "Loading"));
		// Runs at most once: if MainMenu still cannot be streamed after waiting, the coroutine
		// ends and MainMenu is not loaded.
		while(!Application.CanStreamedLevelBeLoaded("MainMenu"))
		{
			yield break;
		}
		
		yield return StartCoroutine(LoadSceneWithProgress("MainMenu"));
    }


    void StartLoading() 
    {
        if (SkipStepButton != null) NGUITools.SetActive(SkipStepButton.gameObject, false);
        NGUITools.SetActive(SkipButton.gameObject, false);
        NGUITools.SetActive(Loading.gameObject, true);
        if (comix != null) comix.Finish();
    }

    void ShowComix()
    {
        comix = NGUITools.AddChild(GuiBase.PanelCenter, comixPrefab.gameObject).GetComponent<Comix>();
        // Skipping and the comic's own finish callback both start LoadMainMenu; only the first
        // run goes on.
        UIEventListener.Get(SkipButton).onClick = delegate
        {
            StartLoading();
            StartCoroutine(LoadMainMenu());
        };
        comix.StartComix(delegate()
                         {
            StartCoroutine(LoadMainMenu());
        });
        if (SkipStepButton != null)
        {
            NGUITools.SetActive(SkipStepButton.gameObject, true);
            // SkipStepButton advances the comic one step, while SkipButton finishes it through
            // StartLoading.
            UIEventListener.Get(SkipStepButton).onClick = comix.SkipComixStep;
        }
    }

    IEnumerator LoadSceneWithProgress(string scene) 
	{
        // Switches from the download label to the loading label; the slider then shows the async
        // load's progress each frame.
        NGUITools.SetActive(DownloadingLabel, false);
        NGUITools.SetActive(LoadingLabel, true);
        AsyncOperation async = Application.LoadLevelAsync(scene);
        while (async != null && !async.isDone)
        {
            Progress.sliderValue = async.progress;
            yield return null;
        }
    }

    IEnumerator WaitForLevel(params string[] levels)
    {
        while (!AssetBundleLoader.master)
            yield return null;

        NGUITools.SetActive(DownloadingLabel, true);
        NGUITools.SetActive(LoadingLabel, false);
        while (true)
        {
            long downloadedBytes = 0;
            bool allOk = true;
            long totalSize = 0;
            foreach (var level in levels)
            {
                bool owns = AssetBundleLoader.Owns(level);
                // Every level adds its size to the total, bundled or streamed; its downloaded
                // share is its progress fraction times that size, e.g. levels of 100 and 50 bytes
                // at 0.5 and 1.0 give 100 of 150.
                totalSize += AssetBundleLoader.GetSceneSize(level);
                if (owns)
                {
                    allOk &= AssetBundleLoader.IsLoaded(level);
                    downloadedBytes += (long)(AssetBundleLoader.GetProgress(level) * AssetBundleLoader.GetSceneSize(level));
                }
                else
                {
                    allOk &= Application.CanStreamedLevelBeLoaded(level);
                    downloadedBytes += (long)(Application.GetStreamProgressForLevel(level) * AssetBundleLoader.GetSceneSize(level));
                }
            }
            // Progress is reported before the completion check, so the last frame shows the final
            // values.
            SetDownloadProgress(downloadedBytes, totalSize);

            if (allOk)
                break;

            yield return null;
        }
        
    }

    void OnGUI()
	{
		if(Application.loadedLevelName == "Loader")
		{
			Session.PrintErrors();
		}
	}
}
