/*
 * A serializable pairing of a track kind with its audio clip.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicConfig
{
    public MusicTrackKind TrackKind;
    public AudioClip Clip;
}
