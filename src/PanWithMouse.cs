/*
 * Tilts the object a few degrees toward the mouse, measured from screen centre and smoothed each
 * frame, on top of its starting rotation.
 */
using UnityEngine;

public class PanWithMouse : MonoBehaviour
{
    public Vector2 degrees = new Vector2(5f, 3f);
    public float range = 1f;

    private Quaternion start;
    private Vector2 rotation = Vector2.zero;

    void Start()
    {
        start = transform.localRotation;
    }

    void Update()
    {
        float halfWidth = Screen.width * 0.5f;
        float halfHeight = Screen.height * 0.5f;
        if (range < 0.1f)
        {
            range = 0.1f;
        }
        Vector3 pos = Input.mousePosition;
        // With range 1, the mouse at the right edge gives x = 1, a yaw of degrees.x, 5 degrees.
        // With range 0.5 the full tilt is reached halfway to the edge.
        float x = Mathf.Clamp((pos.x - halfWidth) / halfWidth / range, -1f, 1f);
        float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight / range, -1f, 1f);
        rotation = Vector2.Lerp(rotation, new Vector2(x, y), Time.deltaTime * 5f);
        transform.localRotation = start * Quaternion.Euler(-rotation.y * degrees.y, rotation.x * degrees.x, 0f);
    }
}
