// Stands in for NGUI's UIImageButton: a button that swaps its sprite on hover.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
