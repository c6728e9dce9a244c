/*
 * Destroys its game object on Awake unless the current Unity quality level, cast to Quality, lies
 * in the inclusive MinQuality to MaxQuality range.
 */
using UnityEngine;

public class QualityFilter : MonoBehaviour
{
    public Quality MinQuality;
    public Quality MaxQuality = Quality.Fantastic;

    void Awake()
    {
        CheckFilter();
    }

    public void CheckFilter()
    {
        var level = QualitySettings.GetQualityLevel();
        if (!FitQuality((Quality)level))
        {
            Destroy(gameObject);
        }
    }

    public bool FitQuality(Quality current)
    {
        return current >= MinQuality && current <= MaxQuality;
    }

    /// <summary>
    /// Checks only the lower bound against a given cap.
    /// </summary>
    public bool FitMaxAllowedQuality(Quality maxQuality)
    {
        return MinQuality <= maxQuality;
    }
}
