// Stands in for UnityEngine.MasterServer: the game list of the legacy network, kept as plain local state for now.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class MasterServer
    {
        static readonly List<HostData> hosts = new List<HostData>();

        public static string ipAddress { get; set; } = "";
        public static int port { get; set; } = 23466;

        internal static string registeredType { get; private set; }
        internal static string registeredName { get; private set; }
        internal static string registeredComment { get; private set; }

        public static void RegisterHost(string gameTypeName, string gameName)
        {
            RegisterHost(gameTypeName, gameName, "");
        }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            registeredType = gameTypeName;
            registeredName = gameName;
            registeredComment = comment;
        }

        public static void UnregisterHost()
        {
            registeredType = registeredName = registeredComment = null;
        }

        public static void RequestHostList(string gameTypeName)
        {
        }

        public static HostData[] PollHostList()
        {
            return hosts.ToArray();
        }

        public static void ClearHostList()
        {
            hosts.Clear();
        }

        internal static void Reset()
        {
            hosts.Clear();
            UnregisterHost();
        }
    }
}
