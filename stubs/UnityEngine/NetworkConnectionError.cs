// Stands in for UnityEngine.NetworkConnectionError: the outcome of a connection attempt.
namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        EmptyConnectTarget = -4,
        CreateSocketOrThreadFailure = -2,
        AlreadyConnectedToAnotherServer = -1,
        NoError = 0,
        ConnectionFailed = 15
    }
}
