// Stands in for UnityEngine.HostData: a game listed on the master server.
namespace UnityEngine
{
    public sealed class HostData
    {
        public bool useNat { get; set; }
        public string gameType { get; set; } = "";
        public string gameName { get; set; } = "";
        public string[] ip { get; set; } = new string[0];
        public int port { get; set; }
        public string comment { get; set; } = "";
        public string guid { get; set; } = "";
    }
}
