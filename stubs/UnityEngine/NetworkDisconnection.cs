// Stands in for UnityEngine.NetworkDisconnection: why a connection ended.
namespace UnityEngine
{
    public enum NetworkDisconnection
    {
        LostConnection = 20
    }
}
