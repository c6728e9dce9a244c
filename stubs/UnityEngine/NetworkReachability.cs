// Stands in for UnityEngine.NetworkReachability: how the device reaches the internet.
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }
}
