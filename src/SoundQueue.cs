/*
 * Plays queued clips one at a time, highest priority first, even when they use different sources.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundQueue : MonoBehaviour
{
    class Entry
    {
        public AudioClip clip;
        public AudioSource source;
        public int priority;
    }

    readonly List<Entry> queue = new List<Entry>();
    AudioSource playing;

    public void Add(SoundPool pool, AudioSource source = null, int priority = 0)
    {
        if (pool != null)
            Add(pool.GetRandomSound(), source, priority);
    }

    public void Add(AudioClip clip, AudioSource source = null, int priority = 0)
    {
        // Null clips, including those from an empty pool, are never queued.
        if (clip == null)
            return;
        queue.Add(new Entry { clip = clip, source = source, priority = priority });
    }

    void Update()
    {
        // Nothing new starts while the current clip is still playing.
        if (playing != null && playing.isPlaying)
            return;
        playing = null;
        // OrderByDescending is stable, so clips of equal priority play in the order they were
        // added.
        var next = queue.OrderByDescending(e => e.priority).FirstOrDefault();
        if (next == null)
            return;
        queue.Remove(next);
        // An entry without its own source plays on this object's AudioSource, which is created
        // once if missing.
        playing = next.source != null ? next.source : (GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>());
        playing.clip = next.clip;
        playing.Play();
    }
}
