// Stands in for UnityEngine.NetworkView: a component that sends RPCs to the legacy network's peers and runs those sent to it.
using System.Reflection;

namespace UnityEngine
{
    public class NetworkView : Behaviour
    {
        NetworkViewID assigned;

        /// <summary>The id set on it, else a scene view's id from its place in the scene.</summary>
        public NetworkViewID viewID
        {
            get { return assigned.id != 0 ? assigned : NetworkViewID.Scene(PathOf(transform)); }
            set { assigned = value; }
        }

        public int group { get; set; }

        static string PathOf(Transform t)
        {
            return (object)t.parentTransform == null ? t.name : PathOf(t.parentTransform) + "/" + t.name;
        }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (Network.peerType == NetworkPeerType.Disconnected)
            {
                Debug.LogError("Can't send RPC function since no connection was started");
                return;
            }
            Network.SendRPC(viewID, name, mode == RPCMode.Server ? Network.ServerTarget : Network.OthersTarget, mode == RPCMode.OthersBuffered || mode == RPCMode.AllBuffered, args);
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer))
                Invoke(name, args, Network.player);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            if (Network.peerType == NetworkPeerType.Disconnected)
            {
                Debug.LogError("Can't send RPC function since no connection was started");
                return;
            }
            if (target == Network.player)
                Invoke(name, args, Network.player);
            else
                Network.SendRPC(viewID, name, target.index, false, args);
        }

        /// <summary>Runs the RPC on the first script of this object that has the method, with the sender's info appended where it takes it.</summary>
        internal void Invoke(string name, object[] args, NetworkPlayer sender)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                // Any method with the RPC's name is called here, with no check for the [RPC]
                // attribute that Unity requires on an RPC function.
                MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] call = args;
                if (parameters.Length == args.Length + 1 && parameters[parameters.Length - 1].ParameterType == typeof(NetworkMessageInfo))
                {
                    call = new object[args.Length + 1];
                    args.CopyTo(call, 0);
                    call[args.Length] = new NetworkMessageInfo(sender);
                }
                try
                {
                    method.Invoke(behaviour, call);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
            Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
        }
    }
}
