/*
 * Shows localized dialog text for a set time, optionally following its speaker, then closes
 * itself; Show must run first so Update has a config and an end time.
 */
using UnityEngine;

public class SimpleDialog : MonoBehaviour
{
    internal DialogConfig config;
    internal float endTime;
    internal bool Closed;
    internal bool follow;

    public void Show(DialogConfig dialogConfig)
    {
        config = dialogConfig;
        // The dialog follows the speaker only when no DialogCloudCinematic sits on this object.
        follow = GetComponent<DialogCloudCinematic>() == null;
        endTime = Time.time + dialogConfig.duration;
        var label = GetComponent<UILabel>() ?? gameObject.AddComponent<UILabel>();
        label.text = Localization.Localize(dialogConfig.text);
        if (dialogConfig.sound != null && dialogConfig.speaker != null && dialogConfig.speaker.audio != null)
            dialogConfig.speaker.audio.PlayOneShot(dialogConfig.sound);
    }

    void Update()
    {
        if (follow && config != null && config.speaker != null)
            transform.position = config.speaker.transform.position;
        if (Time.time >= endTime)
            Close();
    }

    public void Close()
    {
        // This guard makes Dialogs.Closed run only once, even if Close is called again before the
        // object is destroyed.
        if (Closed)
            return;
        Closed = true;
        Dialogs.Closed(this);
        Destroy(gameObject);
    }
}
