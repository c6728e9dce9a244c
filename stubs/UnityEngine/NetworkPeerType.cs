// Stands in for UnityEngine.NetworkPeerType: this peer's role in the legacy network.
namespace UnityEngine
{
    public enum NetworkPeerType
    {
        Disconnected = 0,
        Server = 1,
        Client = 2,
        Connecting = 3
    }
}
