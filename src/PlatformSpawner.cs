/*
 * Spawns a copy of Object as a child of this transform, at its local origin.
 */
using UnityEngine;

public class PlatformSpawner : MonoBehaviour
{
    public Transform Object;

    private void Awake()
    {
        Transform go = Instantiate(Object) as Transform;
        go.parent = transform;
        go.localPosition = Vector3.zero;
    }
}
