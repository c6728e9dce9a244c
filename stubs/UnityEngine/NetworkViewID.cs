// Stands in for UnityEngine.NetworkViewID: the network-wide id of a NetworkView.
using System;

namespace UnityEngine
{
    public struct NetworkViewID : IEquatable<NetworkViewID>
    {
        readonly int id;
        readonly NetworkPlayer ownerPlayer;

        internal NetworkViewID(int id, NetworkPlayer owner)
        {
            this.id = id;
            ownerPlayer = owner;
        }

        public NetworkPlayer owner
        {
            get { return ownerPlayer; }
        }

        public bool isMine
        {
            get { return ownerPlayer == Network.player; }
        }

        public static bool operator ==(NetworkViewID a, NetworkViewID b)
        {
            return a.id == b.id;
        }

        public static bool operator !=(NetworkViewID a, NetworkViewID b)
        {
            return a.id != b.id;
        }

        public bool Equals(NetworkViewID other)
        {
            return id == other.id;
        }

        public override bool Equals(object other)
        {
            return other is NetworkViewID v && Equals(v);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return id == 0 ? "Unassigned" : "AllocatedID: " + id;
        }
    }
}
