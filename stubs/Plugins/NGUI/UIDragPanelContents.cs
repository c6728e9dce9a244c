// Stands in for NGUI's UIDragPanelContents: the collider that drags a UIDraggablePanel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
}
