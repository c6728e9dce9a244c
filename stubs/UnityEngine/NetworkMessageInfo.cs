// Stands in for UnityEngine.NetworkMessageInfo: who sent a network message.
namespace UnityEngine
{
    public struct NetworkMessageInfo
    {
        readonly NetworkPlayer senderPlayer;

        internal NetworkMessageInfo(NetworkPlayer sender)
        {
            senderPlayer = sender;
        }

        public NetworkPlayer sender
        {
            get { return senderPlayer; }
        }
    }
}
