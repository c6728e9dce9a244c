// Stands in for UnityEngine.MasterServer: the game list of the legacy network (no master server is reached yet: the list stays empty).
namespace UnityEngine
{
    public static class MasterServer
    {
        public static string ipAddress { get; set; }
        public static int port { get; set; }

        public static void RegisterHost(string gameTypeName, string gameName)
        {
        }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
        }

        public static void UnregisterHost()
        {
        }

        public static void RequestHostList(string gameTypeName)
        {
        }

        public static HostData[] PollHostList()
        {
            return new HostData[0];
        }

        public static void ClearHostList()
        {
        }
    }
}
