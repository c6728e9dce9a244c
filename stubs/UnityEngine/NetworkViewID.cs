// Stands in for UnityEngine.NetworkViewID: the network-wide id of a NetworkView.
using System;

namespace UnityEngine
{
    public struct NetworkViewID : IEquatable<NetworkViewID>
    {
        readonly int id;

        internal NetworkViewID(int id)
        {
            this.id = id;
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
