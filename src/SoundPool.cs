/*
 * Random pick from a list of clips; gives null when the list is empty or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundPool
{
    public List<AudioClip> Sounds = new List<AudioClip>();

    public void SetLanguages(List<Language> availableLanguages)
    {
    }

    public AudioClip GetRandomSound()
    {
        if (Sounds == null || Sounds.Count == 0)
            return null;
        // The integer Range excludes its upper bound, so every index is equally likely.
        return Sounds[UnityEngine.Random.Range(0, Sounds.Count)];
    }
}
