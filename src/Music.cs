/*
 * Plays one music track at a time through a single static AudioSource, made on first use and kept
 * across scene loads. Play remembers the track it replaces and that track's loop flag, so
 * RestorePrevious can switch back.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    private static AudioSource source;
    private static MusicTrackKind current = MusicTrackKind.None;
    private static MusicTrackKind previous = MusicTrackKind.None;
    private static bool currentLoop = true;
    private static bool previousLoop = true;

    public static void Play(MusicTrackKind kind, bool loop = true)
    {
        // Asking for the track already playing does not restart it.
        if (kind == current && source != null)
        {
            return;
        }
        // Bookkeeping happens before the config lookup, so a kind missing from
        // PrefabLibrary.musics still becomes current even though nothing new plays.
        previous = current;
        previousLoop = currentLoop;
        current = kind;
        currentLoop = loop;

        MusicConfig config;
        if (!PrefabLibrary.musics.TryGetValue(kind, out config) || config == null)
        {
            return;
        }
        AudioSource audioSource = GetSource();
        audioSource.clip = config.Clip;
        audioSource.loop = loop;
        // Volume is read from the MusicVolume preference on every Play, with 0.5 when none is
        // stored.
        audioSource.volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        audioSource.Play();
    }

    public static void RestorePrevious()
    {
        if (previous != MusicTrackKind.None)
        {
            Play(previous, previousLoop);
        }
    }

    public static void SetVolume(float volume)
    {
        // Only the live source changes, and the next Play reapplies the stored preference.
        GetSource().volume = volume;
    }

    private static AudioSource GetSource()
    {
        if (source == null)
        {
            var go = new GameObject("Music");
            DontDestroyOnLoad(go);
            source = go.AddComponent<AudioSource>();
        }
        return source;
    }
}
