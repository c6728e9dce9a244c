/*
 * Listener for fullscreen and screen-size changes, plus a delegate carrying the new size and
 * fullscreen flag.
 */
using UnityEngine;

internal interface IScreenParamsListener {
	void OnFullscreenChanged(bool fullscreen);
	void OnScreenSizeChanged();
}
public delegate void OnScreenSizeChange(Vector2 newScreenSize, bool isFullscreen);
