/*
 * Stretches a backdrop far past the screen edges behind its parent window and gives it a click
 * collider. When closeOnClick is set, a click destroys the parent window.
 */
using UnityEngine;

class WindowBackgroundCloser : MonoBehaviour
{
    public bool closeOnClick = false;
    Vector3 startPosition;

    void Awake()
    {
        // SetSize adds its offset to this stored position.
        startPosition = transform.localPosition;
    }

    void Start()
    {
        if (GetComponent<UISprite>() != null && GetComponent<UISprite>().spriteName != "pixel")
        {
            Debug.LogWarning("Found sprite: " + GetComponent<UISprite>().spriteName + " " + transform.parent.name);
        }
        SetSize();
        BoxCollider collider = gameObject.AddComponent<BoxCollider>();
        // A unit-sized collider at the center gets its real size from the scale that SetSize
        // applies.
        collider.size = Vector3.one;
        collider.center = Vector3.zero;

        if (closeOnClick)
        {
            UIEventListener.Get(gameObject).onClick = Close;
        }
    }

    void OnEnable()
    {
        SetSize();
    }

    void SetSize()
    {
        // On a 1280 by 720 screen with resizeKoef 0.8, the factor is 1 and the scale is 5120 by
        // 2880; a koef of 1.5 gives 7680 by 4320.
        float kofX = System.Math.Max(GuiBase.resizeKoef, 1);
        transform.localScale = new Vector2(Screen.width * 4 * kofX, Screen.height * 4 * kofX);
        // The backdrop sits one unit behind where it was laid out, however often it is enabled.
        transform.localPosition = (startPosition + new Vector3(0, 0, 1));
    }

    private void Close(GameObject go)
    {
        Close();
    }

    public void Close()
    {
        // The parent is destroyed, so the whole window goes, not only this backdrop.
        NGUITools.DestroyImmediate(transform.parent.gameObject);
    }
}
