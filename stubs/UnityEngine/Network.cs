// Stands in for UnityEngine.Network, the legacy networking API: plain local state (no peers are reached yet).
namespace UnityEngine
{
    public static class Network
    {
        static int lastViewId;
        static int listenPort;

        public static NetworkPeerType peerType { get; private set; }

        public static string natFacilitatorIP { get; set; }
        public static int natFacilitatorPort { get; set; }

        public static bool isServer
        {
            get { return peerType == NetworkPeerType.Server; }
        }

        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(peerType == NetworkPeerType.Client ? 1 : 0, "127.0.0.1", listenPort); }
        }

        public static bool HavePublicAddress()
        {
            return false;
        }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (peerType != NetworkPeerType.Disconnected)
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            Network.listenPort = listenPort;
            peerType = NetworkPeerType.Server;
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            return Connect(new[] { IP }, remotePort);
        }

        static NetworkConnectionError Connect(string[] IPs, int remotePort)
        {
            if (peerType != NetworkPeerType.Disconnected)
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            if (IPs == null || IPs.Length == 0 || string.IsNullOrEmpty(IPs[0]))
                return NetworkConnectionError.EmptyConnectTarget;
            peerType = NetworkPeerType.Connecting;
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(HostData hostData)
        {
            return Connect(hostData.ip, hostData.port);
        }

        public static void Disconnect()
        {
            peerType = NetworkPeerType.Disconnected;
            listenPort = 0;
        }

        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
        {
        }

        public static NetworkViewID AllocateViewID()
        {
            return new NetworkViewID(++lastViewId);
        }

        public static void Destroy(GameObject gameObject)
        {
            Object.Destroy(gameObject);
        }

        public static void DestroyPlayerObjects(NetworkPlayer playerID)
        {
        }

        public static void RemoveRPCs(NetworkPlayer playerID)
        {
        }

        internal static void Reset()
        {
            peerType = NetworkPeerType.Disconnected;
            listenPort = 0;
            lastViewId = 0;
        }
    }
}
