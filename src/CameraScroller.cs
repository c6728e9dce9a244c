/*
 * Component exposing RebuildGraph, whose body is empty.
 */
using UnityEngine;

public class CameraScroller : MonoBehaviour
{
    public void RebuildGraph()
    {
    }
}
