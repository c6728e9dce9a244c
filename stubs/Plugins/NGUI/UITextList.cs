// Stands in for NGUI's UITextList: a scrolling text log of a given size.
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public float maxWidth;
    public float maxHeight;
}
