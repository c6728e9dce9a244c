// Stands in for UnityEngine.GUILayoutOption: a layout hint (width, height, expand) for a GUILayout control.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly object value;

        internal GUILayoutOption(string kind, object value)
        {
            this.kind = kind;
            this.value = value;
        }
    }
}
