// Stands in for UnityEngine.GUILayoutOption: a layout hint for a GUILayout control (nothing is laid out here).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }
}
