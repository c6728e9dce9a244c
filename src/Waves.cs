using UnityEngine;

public class Waves : MonoBehaviour
{
    public void StartWaves()
    {
    }
}
