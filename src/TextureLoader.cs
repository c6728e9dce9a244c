/*
 * At Awake, fills a UITexture from encoded image bytes stored in text assets. It sets the main
 * texture only if none is set, and the material's _AlphaTex only if that slot is empty.
 */
using UnityEngine;

public class TextureLoader : MonoBehaviour {
	
	public int Width;
	public int Height;
	
	public TextAsset NativeTexture = null;
	public TextAsset AlphaTexture = null;
	
	void Awake ()
	{
		var curSprite = GetComponent<UITexture>();
		if (curSprite.mainTexture == null && NativeTexture != null) {
			// Width and Height only size the starting texture; LoadImage resizes it to the image's
			// own size.
			var texture = new Texture2D(Width, Height);
			texture.LoadImage(NativeTexture.bytes);
			curSprite.mainTexture = texture;
		}
        if (curSprite.material.GetTexture("_AlphaTex") == null && AlphaTexture != null) {
			var alphaMap = new Texture2D(Width, Height);
			alphaMap.LoadImage(AlphaTexture.bytes);
			curSprite.material.SetTexture("_AlphaTex", alphaMap);
		}
	}
}
