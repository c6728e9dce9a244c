using UnityEngine;

public class FPS : MonoBehaviour
{
    internal float fps;
    int frames;
    float since;

    void Update()
    {
        frames++;
        float now = Time.realtimeSinceStartup;
        if (now - since >= 1)
        {
            fps = frames / (now - since);
            frames = 0;
            since = now;
        }
    }
}
