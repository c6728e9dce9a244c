// Stands in for NGUI's Localization: the string table of the current language; a key with no entry answers itself.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    static Localization mInstance;

    const string startingLanguage = "English";

    public TextAsset[] languages;

    readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    string mLanguage;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(Localization)) as Localization;
                if (mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage == value)
                return;
            mLanguage = value;
            mDictionary.Clear();
            // Only the languages array is searched. A name with no matching asset leaves the table
            // empty and is still saved to PlayerPrefs, unlike NGUI, which then tries
            // Resources.Load and clears the saved key.
            if (languages != null)
                foreach (TextAsset asset in languages)
                    if (asset != null && asset.name == value)
                        Load(asset.text);
            PlayerPrefs.SetString("Language", value);
            foreach (UILocalize loc in FindObjectsOfType(typeof(UILocalize)))
                loc.Localize();
        }
    }

    void Awake()
    {
        if (mInstance == null || mInstance == this)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
            currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Load(string text)
    {
        foreach (string raw in (text ?? "").Split('\n'))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.StartsWith("//") || eq <= 0)
                continue;
            mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
    }

    public static string Localize(string key)
    {
        string val;
        if (key != null && instance != null && instance.mDictionary.TryGetValue(key, out val))
            return val;
        return key;
    }
}
