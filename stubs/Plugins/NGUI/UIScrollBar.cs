// Stands in for NGUI's UIScrollBar: a 0..1 scroll position.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public float scrollValue { get; set; }
}
