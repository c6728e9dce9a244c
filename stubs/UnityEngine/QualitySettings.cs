// Stands in for UnityEngine.QualitySettings: the project's quality levels (as the game's Quality enum names them) and the current one's settings.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static readonly string[] levelNames = { "Half", "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 4;

        public static string[] names
        {
            get { return (string[])levelNames.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, levelNames.Length - 1);
        }

        public static int pixelLightCount { get; set; } = 2;
        public static int antiAliasing { get; set; }
    }
}
