// Stands in for UnityEngine.GUISkin: the skin asset IMGUI controls draw with (nothing is drawn here).
namespace UnityEngine
{
    public class GUISkin : Object
    {
    }
}
