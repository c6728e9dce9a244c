/*
 * One dialog line: who speaks, what they say, how long it lasts and an optional sound.
 */
using UnityEngine;

public class DialogConfig
{
    public Monster speaker;
    public string text;
    public float duration;
    public AudioClip sound;
    public string session;
    public bool cinematic;

    /// <summary>
    /// A null session keeps the line out of session skipping. Cinematic takes effect only when
    /// Dialogs.MakeSimple is also called with cinematic true.
    /// </summary>
    public DialogConfig(Monster speaker, string text, float duration = 3, AudioClip sound = null, string session = null, bool cinematic = true)
    {
        this.speaker = speaker;
        this.text = text;
        this.duration = duration;
        this.sound = sound;
        this.session = session;
        this.cinematic = cinematic;
    }
}
