// Stands in for UnityEngine.LightType: the shape of a light.
namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0
    }
}
