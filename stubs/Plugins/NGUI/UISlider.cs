// Stands in for NGUI's UISlider: a 0..1 value, snapped to its steps.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public int numberOfSteps;

    float rawValue = 1f;

    public float sliderValue
    {
        get
        {
            if (numberOfSteps > 1)
                return Mathf.Round(rawValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return rawValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            rawValue = val < 0.001f ? 0f : val;
        }
    }
}
