// Stands in for UnityEngine.Time: simulated time, advanced a fixed step per frame.
namespace UnityEngine
{
    public static class Time
    {
        internal const float step = 1f / 30f;

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Grows by a fixed step per frame here; Unity reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            realtimeSinceStartup = 0f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
            frameCount++;
        }
    }
}
