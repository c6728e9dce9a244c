/*
 * Swaps a UITexture's image to the one set for the current language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TextureByLanguage : MonoBehaviour
{
    [Serializable]
    public class LanguageTexture
    {
        public Language language;
        public Texture texture;
    }

    public List<LanguageTexture> textures = new List<LanguageTexture>();

    public void UpdateLanguage()
    {
        // An exact language match wins, else the Language.All entry; with neither, the texture is
        // left unchanged.
        var entry = textures.Find(t => t.language == Session.CurrentLanguage) ?? textures.Find(t => t.language == Language.All);
        if (entry != null)
        {
            GetComponent<UITexture>().mainTexture = entry.texture;
        }
    }
}
