/*
 * The string counterpart of PrefsInt: one PlayerPrefs key, read once at construction and cached,
 * then written and saved only when SetValue changes it.
 */
using UnityEngine;

public class PrefsString
{
    private readonly string key;
    private string value;

    public PrefsString(string key, string defaultValue)
    {
        this.key = key;
        value = PlayerPrefs.GetString(key, defaultValue);
    }

    public void SetValue(string newValue)
    {
        if (newValue == value)
        {
            return;
        }
        value = newValue;
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static implicit operator string(PrefsString prefs)
    {
        // A null instance converts to null instead of throwing.
        return prefs == null ? null : prefs.value;
    }

    public override string ToString()
    {
        return value;
    }
}
