/*
 * Component holding a list of prefab transforms, assigned in the Unity inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkPrefabs : MonoBehaviour
{
    public List<Transform> prefabLibrary = new List<Transform>();
}
