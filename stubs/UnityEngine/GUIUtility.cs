// Stands in for UnityEngine.GUIUtility: IMGUI focus state.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }

        public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
        {
            return guiPoint;
        }

        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
        {
            return screenPoint;
        }
    }
}
