/*
 * Picks a graphics quality level from the hardware at start and, while a measurement runs, lowers
 * it one step whenever the frame rate is too low. AutoChooseQualityLevel applies the first level.
 * ManualStart opens a measuring window, and ManualUpdate, called once per frame, counts frames and
 * closes the window every five seconds. Both respect the AutodetectQuality pref, which is on by
 * default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class QualityDetection
{
    private const float MeasurePeriod = 5f;
    private const float MinFps = 20f;

    /// <summary>
    /// Starts at Good whatever level was applied; only Apply changes it.
    /// </summary>
    private static Quality current = Quality.Good;
    private static int frames;
    private static float measureStart;

    public static Quality GetEstimation()
    {
        int graphics = SystemInfo.graphicsMemorySize;
        int memory = SystemInfo.systemMemorySize;
        // Sizes are in megabytes. 512 of video memory with 1024 of RAM gives Good, and 128 of
        // video memory with little RAM gives Simple.
        if (graphics >= 512 && memory >= 2048)
        {
            return Quality.Beautiful;
        }
        if (graphics >= 256 && memory >= 1024)
        {
            return Quality.Good;
        }
        if (graphics >= 128)
        {
            return Quality.Simple;
        }
        return Quality.Fast;
    }

    public static Quality DetectQuality()
    {
        return GetEstimation();
    }

    public static IEnumerable<Quality> GetAllowedQualityLevels()
    {
        return Enum.GetValues(typeof(Quality)).Cast<Quality>();
    }

    public static void AutoChooseQualityLevel()
    {
        bool autodetect = PlayerPrefs.GetInt("AutodetectQuality", 1) != 0;
        // With autodetect off, the stored level is used, and the estimate is the fallback.
        Apply(autodetect ? DetectQuality() : (Quality)PlayerPrefs.GetInt("SelectedQualityLevel", (int)DetectQuality()));
    }

    public static void ManualStart()
    {
        frames = 0;
        measureStart = Time.realtimeSinceStartup;
    }

    public static void ManualUpdate()
    {
        frames++;
        float elapsed = Time.realtimeSinceStartup - measureStart;
        if (elapsed < MeasurePeriod)
        {
            return;
        }
        // 90 frames in 5 seconds is 18 per second, below 20, so the level drops by one. It never
        // drops below Half.
        if (frames / elapsed < MinFps && current > Quality.Half && PlayerPrefs.GetInt("AutodetectQuality", 1) != 0)
        {
            Apply(current - 1);
        }
        // Starts a new window whether or not the level changed.
        ManualStart();
    }

    private static void Apply(Quality quality)
    {
        current = quality;
        // The enum's number is used as the index of the project's quality level.
        QualitySettings.SetQualityLevel((int)quality);
        QualitySettings.pixelLightCount = quality >= Quality.Good ? 1 : 0;
    }
}
