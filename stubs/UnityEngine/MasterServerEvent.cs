// Stands in for UnityEngine.MasterServerEvent: what the master server answered.
namespace UnityEngine
{
    public enum MasterServerEvent
    {
        RegistrationSucceeded = 3,
        HostListReceived = 4
    }
}
