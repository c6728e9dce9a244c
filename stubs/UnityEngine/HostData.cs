// Stands in for UnityEngine.HostData: a game listed on the master server.
namespace UnityEngine
{
    public sealed class HostData
    {
        public string gameName { get; set; } = "";
        public string[] ip { get; set; } = new string[0];
        public int port { get; set; }
        public string comment { get; set; } = "";
    }
}
