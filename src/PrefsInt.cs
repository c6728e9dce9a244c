/*
 * Wraps one integer in PlayerPrefs. It is read once at construction and cached, so later writes to
 * the same key by other code are not seen through it.
 */
using UnityEngine;

public class PrefsInt
{
    private readonly string key;
    private int value;

    public PrefsInt(string key, int defaultValue)
    {
        this.key = key;
        value = PlayerPrefs.GetInt(key, defaultValue);
    }

    /// <summary>
    /// Writes and saves to disk only when the value changes.
    /// </summary>
    public void SetValue(int newValue)
    {
        if (newValue == value)
        {
            return;
        }
        value = newValue;
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static implicit operator int(PrefsInt prefs)
    {
        // Returns the cached value. A null instance throws here.
        return prefs.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
