// Stands in for UnityEngine.Screen: the player window's size and mode.
namespace UnityEngine
{
    public static class Screen
    {
        const int screenWidth = 1024;
        const int screenHeight = 768;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        public static bool fullScreen { get; set; }

        public static int sleepTimeout { get; set; }
    }
}
