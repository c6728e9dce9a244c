// Stands in for UnityEngine.NetworkView: a component that sends RPCs to the legacy network's peers.
using System.Reflection;

namespace UnityEngine
{
    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID { get; set; }
        public int group { get; set; }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (Network.peerType == NetworkPeerType.Disconnected)
            {
                Debug.LogError("Can't send RPC function since no connection was started");
                return;
            }
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer))
                InvokeLocal(name, args);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            if (Network.peerType == NetworkPeerType.Disconnected)
            {
                Debug.LogError("Can't send RPC function since no connection was started");
                return;
            }
            if (target == Network.player)
                InvokeLocal(name, args);
        }

        void InvokeLocal(string name, object[] args)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] call = args;
                if (parameters.Length == args.Length + 1 && parameters[parameters.Length - 1].ParameterType == typeof(NetworkMessageInfo))
                {
                    call = new object[args.Length + 1];
                    args.CopyTo(call, 0);
                    call[args.Length] = new NetworkMessageInfo(Network.player);
                }
                method.Invoke(behaviour, call);
                return;
            }
            Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
        }
    }
}
