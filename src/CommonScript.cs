/*
 * Runs global startup on Awake, sends the quit statistic when an authenticated session exists, and
 * handles hotkeys each frame.
 */
using UnityEngine;

public class CommonScript : MonoBehaviour
{
    public Transform Localization;

    void Awake()
    {
        GlobalSetup.CheckProjectSettings();
        StatisticCollector.Init();
        if (Localization != null)
        {
            Instantiate(Localization);
        }
    }

    void OnApplicationQuit()
    {
        if (Session.IntegrationService != null && Session.IntegrationService.currentAuth != null)
            StatisticCollector.ApplicationQuit(Session.IntegrationService.currentAuth);
    }

	void Update () 
    {
        // The Return combination toggles the screen mode, and re-picks the quality level only once
        // The.ui exists.
        if (Utils.GetKeyDown(KeyCode.Return, false, true, false))
        {
            Utils.ToggleScreen();
            if (The.ui != null)
            {
                QualityDetection.AutoChooseQualityLevel();
            }
        }

        // Z with two different modifier combinations sets or clears Session.LuckyRandom.
        if (Utils.GetKeyDown(KeyCode.Z, true, false, false))
        {
            Session.LuckyRandom = true;
        }

        if (Utils.GetKeyDown(KeyCode.Z, false, true, false))
        {
            Session.LuckyRandom = false;
        }
	}
}
