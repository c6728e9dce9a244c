/*
 * Static bookkeeping for scene-pack downloads: per-scene and per-pack byte counts keyed by name,
 * running totals that follow the order of Packs, and a per-pack URL cached in PlayerPrefs under a
 * version-stamped key. Owns and OwnsPack return false, so IsLoaded and IsPackLoaded report every
 * scene and pack as loaded. CheckFastPacks marks packs for fast loading from the save's unlocked
 * levels.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleLoader : MonoBehaviour
{
    /// <summary>
    /// A scene with no entry here falls back to Unity's own streaming progress in GetProgress.
    /// </summary>
    static Dictionary<string, float> Progress = new Dictionary<string, float>();
    public static Dictionary<string, long> DownloadedBytes = new Dictionary<string, long>(); 
    public static Dictionary<string, long> PackDownloadedBytes = new Dictionary<string, long>(); 
    public static Dictionary<string, long> PackSize = new Dictionary<string, long>(); 
    static Dictionary<string, long> SceneSize = new Dictionary<string, long>();

    public static Dictionary<string, AssetBundle> Bundles = new Dictionary<string, AssetBundle>();

    public static HashSet<string> Loaded = new HashSet<string>();

    /// <summary>
    /// The cumulative methods below walk this list in order, so its order decides which packs count
    /// as "before" a given scene or pack.
    /// </summary>
    static List<ScenesPack> Packs = new List<ScenesPack>();
    public static bool master = true;
    static string GetPackUrl(ScenesPack pack)
    {
        // The URL is the bundle path for the pack, then the pack name, then ".unity3d".
        return BuildSetup.GetAssetBundlePath(pack) + pack.name + ".unity3d";
    }

    /// <summary>
    /// Does nothing when there is no save. The first pass marks a pack fast if it holds any
    /// unlocked level. The second pass walks from the last pack to the first, so a pack followed by
    /// any fast pack also turns fast. For example, with packs A, B, C and only C fast, B and then A
    /// become fast.
    /// </summary>
    static void CheckFastPacks()
    {
        if (Session.Save == null) return;
        foreach (var item in BuildSetup.OtherPacks)
        {
            if (item.useFast) continue;
            foreach (var level in item)
            {
                if (Session.Save.UnlockedLevels.ContainsKey(level.Key))
                {
                    Debug.Log("Setting pack " + item.name + " use fast because of unlocked level " + level.Key);
                    item.useFast = true;
                    break;
                }
            }
        }

        bool prevWasFast = false;
        for (int i = BuildSetup.OtherPacks.Count - 1; i >= 0; i--)
        {
            ScenesPack item = BuildSetup.OtherPacks[i];
            prevWasFast = prevWasFast || item.useFast;
            if (!item.useFast && prevWasFast)
            {
                Debug.Log("Setting pack " + item.name + " use fast because another packs");
                item.useFast = true;
            }
        }
    }

    string GetCachedPath(string packName)
    {
        return PlayerPrefs.GetString(GetCachedId(packName), string.Empty);
    }
    static string GetCachedId(string packName)
    {
        // The version is part of the key, so after a version change a lookup reads a new key. For
        // example, pack "p1" at version 3 uses "Pack_p1#3".
        return "Pack_" + packName + "#" + GlobalSetup.AssetBundleVersion;
    }
    void SetCachedPath(string packName, string url)
    {
        PlayerPrefs.SetString(GetCachedId(packName), url);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sums progress times size for every scene in each pack, up to and including the pack that
    /// holds the scene. The whole of that pack is counted, not just the scenes before the named
    /// one. For example, sizes 100 and 200 at progress 1.0 and 0.5 give 200. An unknown scene sums
    /// all packs.
    /// </summary>
    public static long GetDownloadedProgressPercent(string scene)
    {
        long res = 0;
        foreach (var pack in Packs)
        {
            bool done = false;
            foreach (var level in pack)
            {
                res += (long)(GetProgress(level.Key) * GetSceneSize(level.Key));
                done = done || scene == level.Key;
            }
            if (done)
            {
                break;
            }
        }
        return res;
    }
    public static float GetProgress(string scene)
    {
        float res;
        if (Progress.TryGetValue(scene, out res))
        {
            return res;
        }
        return Application.GetStreamProgressForLevel(scene);
    }

    /// <summary>
    /// Uses the same bounds as GetDownloadedProgressPercent but adds sizes only, so the two form a
    /// matching numerator and denominator.
    /// </summary>
    public static long GetTotalProgressBytes(string scene)
    {
        long res = 0;
        foreach (var pack in Packs)
        {
            bool done = false;
            foreach (var level in pack)
            {
                res += GetSceneSize(level.Key);
                done = done || scene == level.Key;
            }
            if (done)
            {
                break;
            }
        }
        return res;
    }

    public static bool IsLoaded(string scene)
    {
        if (Owns(scene))
        {
            return Loaded.Contains(scene);
        }
        return true;
    }
    public static bool Owns(string levelToLoad)
    {
        return false;
    }
    public static bool OwnsPack(string pack)
    {
        return false;
    }

    public static long GetSceneSize(string scene)
    {
        long size;
        if (SceneSize.TryGetValue(scene, out size))
            return size;
        return 0;
    }

    public static bool IsPackLoaded(string pack)
    {
        // The short-circuit means the byte maps are read only when OwnsPack is true.
        return !OwnsPack(pack) || PackDownloadedBytes[pack] == PackSize[pack];
    }

    /// <summary>
    /// Adds downloaded bytes through neededPack, inclusive. A name not found in Packs sums every
    /// pack.
    /// </summary>
    public static long GetPackProgressBytes(string neededPack)
    {
        long res = 0;
        foreach (var pack in Packs)
        {
            res += PackDownloadedBytes[pack.name];
            if (pack.name == neededPack)
            {
                break;
            }
        }
        return res;
    }

    public static long GetPackTotalSizeBytes(string neededPack)
    {
        long res = 0;
        foreach (var pack in Packs)
        {
            res += PackSize[pack.name];
            if (pack.name == neededPack)
            {
                break;
            }
        }
        return res;
    }

    public static void SetHighPriority(string packName)
    {
    }
}
