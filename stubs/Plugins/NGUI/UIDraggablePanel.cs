// Stands in for NGUI's UIDraggablePanel: a clipped panel whose contents are dragged.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
