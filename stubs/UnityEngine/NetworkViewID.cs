// Stands in for UnityEngine.NetworkViewID: the network-wide id of a NetworkView, with the peer that allocated it (a scene's views: the server).
using System;

namespace UnityEngine
{
    public struct NetworkViewID : IEquatable<NetworkViewID>
    {
        internal readonly int id;
        internal readonly int owner;

        internal NetworkViewID(int id, int owner)
        {
            this.id = id;
            this.owner = owner;
        }

        /// <summary>A scene view's id: the same in every peer that loads the scene, from the view's place in it (a negative number).</summary>
        internal static NetworkViewID Scene(string path)
        {
            uint hash = 2166136261;
            foreach (char c in path)
                hash = (hash ^ c) * 16777619;
            return new NetworkViewID(-1 - (int)(hash & 0x7fffffff), 0);
        }

        public bool Equals(NetworkViewID other)
        {
            return id == other.id && owner == other.owner;
        }

        public override bool Equals(object other)
        {
            return other is NetworkViewID v && Equals(v);
        }

        public override int GetHashCode()
        {
            return id * 31 + owner;
        }

        public override string ToString()
        {
            return id == 0 ? "Unassigned" : id < 0 ? "SceneID: " + -id : "AllocatedID: " + id;
        }
    }
}
