// Stands in for NGUI's NGUITools: helpers for children, activation, sounds and colour codes.
using UnityEngine;

public static class NGUITools
{
    static AudioListener mListener;

    /// <summary>
    /// This stub keeps the volume only in memory, starting at 1, unlike NGUI, which loads and saves
    /// it in PlayerPrefs.
    /// </summary>
    public static float soundVolume { get; set; } = 1f;

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
            return;
        if (state)
            Activate(go.transform);
        else
            go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                return;
        for (int i = 0; i < t.childCount; i++)
            Activate(t.GetChild(i));
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static void Destroy(Object obj)
    {
        if (obj == null)
            return;
        GameObject go = obj as GameObject;
        if (go != null)
            go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj == null)
            return;
        if (Application.isEditor)
            Object.DestroyImmediate(obj);
        else
            Object.Destroy(obj);
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null || soundVolume <= 0.01f)
            return null;
        if (mListener == null)
        {
            mListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (mListener == null && Camera.main != null)
                mListener = Camera.main.gameObject.AddComponent<AudioListener>();
        }
        if (mListener == null || !mListener.enabled || !GetActive(mListener.gameObject))
            return null;
        AudioSource source = mListener.GetComponent<AudioSource>();
        if (source == null)
            source = mListener.gameObject.AddComponent<AudioSource>();
        // Plays at full volume, with soundVolume used only as the cut-off above. NGUI scales the
        // clip by soundVolume.
        source.PlayOneShot(clip);
        return source;
    }

    public static string EncodeColor(Color c)
    {
        int rgb = (Mathf.RoundToInt(c.r * 255f) << 16) | (Mathf.RoundToInt(c.g * 255f) << 8) | Mathf.RoundToInt(c.b * 255f);
        return (0xFFFFFF & rgb).ToString("X6");
    }

    public static Color ParseColor(string text, int offset)
    {
        int r = System.Convert.ToInt32(text.Substring(offset, 2), 16);
        int g = System.Convert.ToInt32(text.Substring(offset + 2, 2), 16);
        int b = System.Convert.ToInt32(text.Substring(offset + 4, 2), 16);
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    internal static T FindIn<T>(GameObject go, bool children) where T : Component
    {
        T[] found = children ? go.GetComponentsInChildren<T>() : go.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }
}
