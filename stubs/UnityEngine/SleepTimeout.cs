// Stands in for UnityEngine.SleepTimeout: the constants for Screen.sleepTimeout.
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }
}
