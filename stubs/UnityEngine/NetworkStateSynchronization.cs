// Stands in for UnityEngine.NetworkStateSynchronization: how a NetworkView syncs its observed component.
namespace UnityEngine
{
    public enum NetworkStateSynchronization
    {
        Off = 0,
        ReliableDeltaCompressed = 1,
        Unreliable = 2
    }
}
