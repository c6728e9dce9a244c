using UnityEngine;

public class Waves : MonoBehaviour
{
    internal bool started;

    public void StartWaves()
    {
        started = true;
    }
}
