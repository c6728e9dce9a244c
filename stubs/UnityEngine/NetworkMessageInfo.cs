// Stands in for UnityEngine.NetworkMessageInfo: who sent a network message, and when.
namespace UnityEngine
{
    public struct NetworkMessageInfo
    {
        readonly NetworkPlayer senderPlayer;
        readonly double sentAt;
        readonly NetworkView view;

        internal NetworkMessageInfo(NetworkPlayer sender, double timestamp, NetworkView view)
        {
            senderPlayer = sender;
            sentAt = timestamp;
            this.view = view;
        }

        public NetworkPlayer sender
        {
            get { return senderPlayer; }
        }

        public double timestamp
        {
            get { return sentAt; }
        }

        public NetworkView networkView
        {
            get { return view; }
        }
    }
}
