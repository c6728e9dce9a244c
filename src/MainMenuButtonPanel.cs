/*
 * Fades the loading object out over half a second, then deactivates it.
 */
using UnityEngine;

public class MainMenuButtonPanel : MonoBehaviour {
	public UIButton buttonPrefab;
	public GameObject loading;

	internal void HideLoading() {
		TweenAlpha tween = TweenAlpha.Begin(loading, 0.5f, 0.0f);
		tween.onFinished = a => NGUITools.SetActive(loading, false);
	}
}
