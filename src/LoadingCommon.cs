/*
 * Base for loading screens: holds the progress slider and labels, hooks screen resizing, and shows
 * download progress as a fraction and a localized downloaded-of-total text.
 */
using UnityEngine;

public class LoadingCommon : GuiBase
{
    public UISlider Progress;
	public GameObject Loading;
    public GameObject LoadingLabel;
    public GameObject DownloadingLabel;

    public void ResizeScreen(Vector2 newScreenSize, bool isFullscreen)
    {
        GuiBase.UpdateResizeKoef();
    }

    protected void LoadingCommonManualStart()
    {
        Debug.Log("LoadingCommonManualStart");
        ScreenManager scm = GetComponent<ScreenManager>();
        // Without a ScreenManager, no resize handler is hooked and ManualStart is not called.
        if (scm != null)
        {
            scm.onScreenSizeChanged = ResizeScreen;
            ManualStart();
            scm.ResizeScreen();
        }
    }

    protected void SetDownloadProgress(long downloaded, long total)
    {
        // The cast makes this a float division, so 30 of 120 gives 0.25; a total of 0 yields NaN
        // or infinity instead of throwing.
        Progress.sliderValue = (float) downloaded / total;
        long downloadedMb = Utils.ToMb(downloaded);
        long totalMb = Utils.ToMb(total);
        DownloadingLabel.GetComponent<UILabel>().text = string.Format(Localization.Localize("DownloadedMb"), downloadedMb, totalMb);
    }
}
