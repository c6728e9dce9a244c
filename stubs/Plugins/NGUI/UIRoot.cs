// Stands in for NGUI's UIRoot: the top of a UI hierarchy and how it scales to the screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect
    }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}
