/*
 * Shows a logo image read from disk through WWW and, if reading it fails, waits for the Loader
 * level to be available and loads it asynchronously. WaitForLevel first waits for
 * AssetBundleLoader.master, then polls every frame until each listed level is either loaded from
 * its bundle or streamable.
 */
using System.Collections;
using UnityEngine;


public class LogoScene : GuiBase
{
    public UITexture Logo;

    public void ResizeScreen(Vector2 newScreenSize, bool isFullscreen)
    {
        GuiBase.UpdateResizeKoef();
    }

    private void LogoSceneManualStart()
    {
        ScreenManager scm = GetComponent<ScreenManager>();
        if (scm != null)
        {
            scm.onScreenSizeChanged = ResizeScreen;
            ManualStart();
            scm.ResizeScreen();
        }
    }
    void Start()
    {
        LogoSceneManualStart();

        string logoPath;
        string path = Application.dataPath;
        // In built players dataPath lies inside the app bundle or data folder, so Mac goes up two
        // folders and Windows one to reach the folder beside the executable; other platforms use
        // dataPath unchanged.
        if (Application.platform == RuntimePlatform.OSXPlayer) path += "/../../";  // Mac[Client] path
        else if (Application.platform == RuntimePlatform.WindowsPlayer) path += "/../";  // Windows[Client] path
        // The editor reads a different image than built players, under GUI instead of logo.
        if (Application.isEditor)
        {
            logoPath = "file://" + path + "/GUI/dalderio-logo.png";
        }
        else
        {
            logoPath = "file://" + path + "/logo/logo.jpg";
        }
        Debug.Log(logoPath);
        StartCoroutine(StartDownload(logoPath));
    }

    private IEnumerator StartDownload(string photo)
    {
        WWW www = new WWW(photo);
        yield return www;
        
        // Only a failed read starts the loader here; on success only the texture is set, and a
        // null texture leaves Logo unchanged.
        if (www.error != null)
        {
            Debug.Log(www.error);
            www.Dispose();
            StartLoader();
        }
        else
        {
            Texture2D mTex = www.texture;
            if (mTex != null)
            {
                Logo.mainTexture = mTex;
            }
            www.Dispose();
        }
    }

    public void StartLoader()
    {
        StartCoroutine(LoadLoader());

    }


    IEnumerator LoadLoader()
    {
        yield return StartCoroutine(WaitForLevel("Loader"));
        // Acts as a single check: if Loader still cannot be streamed after waiting, the coroutine
        // ends without loading it.
        while (!Application.CanStreamedLevelBeLoaded("Loader"))
        {
            yield break;
        }

        yield return StartCoroutine(LoadSceneWithProgress("Loader"));
    }


    IEnumerator LoadSceneWithProgress(string scene)
    {
        // This load shows no progress; it only waits until the async operation finishes.
        AsyncOperation async = Application.LoadLevelAsync(scene);
        while (async != null && !async.isDone)
        {
            yield return null;
        }
    }

    

    IEnumerator WaitForLevel(params string[] levels)
    {
        while (!AssetBundleLoader.master)
            yield return null;

        while (true)
        {
            long downloadedBytes = 0;
            bool allOk = true;
            long totalSize = 0;
            foreach (var level in levels)
            {
                bool owns = AssetBundleLoader.Owns(level);
                totalSize += AssetBundleLoader.GetSceneSize(level);
                if (owns)
                {
                    allOk &= AssetBundleLoader.IsLoaded(level);
                    downloadedBytes += (long) (AssetBundleLoader.GetProgress(level) * AssetBundleLoader.GetSceneSize(level));
                }
                else
                {
                    allOk &= Application.CanStreamedLevelBeLoaded(level);
                    downloadedBytes += (long) (Application.GetStreamProgressForLevel(level) *
                                               AssetBundleLoader.GetSceneSize(level));
                }
            }
            if (allOk)
                break;

            yield return null;
        }

    }
}
