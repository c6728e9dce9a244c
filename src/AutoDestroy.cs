/*
 * Destroys its own GameObject delay seconds after Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float delay;

    void Start()
    {
        Destroy(this.gameObject, delay);
    }
}
