// Stands in for UnityEngine.RPCMode: who receives a remote procedure call.
namespace UnityEngine
{
    public enum RPCMode
    {
        Server = 0,
        Others = 1,
        All = 2,
        OthersBuffered = 5,
        AllBuffered = 6
    }
}
