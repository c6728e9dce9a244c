/*
 * Adds a named scene on top of the current one, waiting first for its asset bundle when
 * AssetBundleLoader owns it, otherwise for the streamed level data.
 */
using UnityEngine;
using System.Collections;

public class AdditiveLoader : MonoBehaviour
{
    public void LoadScene(string scene)
    {
        StartCoroutine(LoadLevelWithProgress(scene));
    }
    IEnumerator LoadLevelWithProgress(string levelToLoad)
    {
        if (AssetBundleLoader.Owns(levelToLoad))
        {
            while (!AssetBundleLoader.IsLoaded(levelToLoad))
                yield return null;

            Application.LoadLevelAdditive(levelToLoad);
            yield break;
        }

        // The do-while yields at least one frame even if streaming is already done; a level that
        // still cannot be loaded afterward is logged through Session and skipped.
        float progress = 0f;
        do
        {
            progress = Application.GetStreamProgressForLevel(levelToLoad);
            yield return null;
        } while (progress < 1);

        if (!Application.CanStreamedLevelBeLoaded(levelToLoad))
        {
            Session.LogError("Cannot load level " + levelToLoad);
            yield break;
        }

        Application.LoadLevelAdditive(levelToLoad);
    }
}
