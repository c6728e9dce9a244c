/*
 * Watches the screen size and fullscreen flag every frame and, when either changes, notifies
 * onScreenSizeChanged and runs UIOptimizedAnchor.OnResize twice, at once and 0.1 seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScreenManager : MonoBehaviour {
    public OnScreenSizeChange onScreenSizeChanged;

    private Vector2 lastScreenSize;

    private Boolean lastScreenState;

    /// <summary>
    /// Records the starting size so Update doesn't treat the first frame as a change; the delegate
    /// fires here only if it was already assigned.
    /// </summary>
    private void Awake() {
        lastScreenSize = new Vector2(Screen.width, Screen.height);
        lastScreenState = Screen.fullScreen;
        if (onScreenSizeChanged != null) {
            onScreenSizeChanged(lastScreenSize, Screen.fullScreen);
        }
    }

    private void Update() {
        var scaleSizeTmp = new Vector2(Screen.width, Screen.height);
        if (lastScreenSize != scaleSizeTmp || lastScreenState != Screen.fullScreen) {
            ResizeScreen();
        }
    }

    public void ResizeScreen() {
        var newScreenSize = new Vector2(Screen.width, Screen.height);

        lastScreenSize = newScreenSize;
        lastScreenState = Screen.fullScreen;

        if (onScreenSizeChanged != null) {
            onScreenSizeChanged(newScreenSize, Screen.fullScreen);
        }
        UIOptimizedAnchor.OnResize();

        StartCoroutine(ResizeOnceMore());
    }

    private IEnumerator ResizeOnceMore() {
        yield return new WaitForSeconds(0.1f);
        UIOptimizedAnchor.OnResize();
    }
}
