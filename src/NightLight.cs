/*
 * Holds a configurable fade colour for a light, gray by default.
 */
using UnityEngine;

class NightLight : MonoBehaviour
{
    public Color FadeColor = Color.gray;
}
