// Stands in for UnityEngine.Resources: Load answers each path with a cached placeholder asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            bool onObject = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance);
            string key = onObject ? path : path + "|" + systemTypeInstance.FullName;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Any path gives an asset here, made on the first call and then cached; Unity returns
            // null where no such asset exists.
            if (!loaded.TryGetValue(key, out Object asset) || !asset)
            {
                asset = onObject ? EngineHost.CreateAsset(name) : EngineHost.CreateBlank(systemTypeInstance, name);
                loaded[key] = asset;
            }
            return typeof(Component).IsAssignableFrom(systemTypeInstance) ? ((GameObject)asset).GetComponent(systemTypeInstance) : asset;
        }

        internal static void Reset()
        {
            loaded.Clear();
        }
    }
}
