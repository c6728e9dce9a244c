// Stands in for UnityEngine.Application: scene loading through the host's scene table, platform facts, Quit and log callbacks.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback logCallback;
        static bool inLogCallback;

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer in this stub, whatever the host, whereas Unity reports the
            // platform actually running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static bool runInBackground { get; set; }

        public static NetworkReachability internetReachability
        {
            // Fixed at local-network reachability here, whereas Unity reports the device's current
            // state, including NotReachable.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string loadedLevelName
        {
            get { return EngineHost.loadedSceneName; }
        }

        public static int loadedLevel
        {
            get { return EngineHost.SceneIndex(EngineHost.loadedSceneName); }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineHost.RequestLoad(levelName, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineHost.RequestLoad(name, true);
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return EngineHost.SceneIndex(levelName) >= 0;
        }

        public static float GetStreamProgressForLevel(string levelName)
        {
            return 1f;
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Console.WriteLine("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
        }

        public static void ExternalEval(string script)
        {
            Console.WriteLine("Application.ExternalEval: " + script);
        }

        public static void OpenURL(string url)
        {
            // Only prints the address in this stub, whereas Unity opens it in the browser.
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }

        internal static void CallLogCallbacks(string condition, string stackTrace, LogType type)
        {
            if (inLogCallback || logCallback == null)
                return;
            inLogCallback = true;
            try
            {
                logCallback(condition, stackTrace, type);
            }
            finally
            {
                inLogCallback = false;
            }
        }

        internal static void Reset()
        {
            logCallback = null;
            inLogCallback = false;
        }
    }
}
