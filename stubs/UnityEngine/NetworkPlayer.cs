// Stands in for UnityEngine.NetworkPlayer: a peer of the legacy network (0 is the server).
using System;

namespace UnityEngine
{
    public struct NetworkPlayer : IEquatable<NetworkPlayer>
    {
        internal readonly int index;
        readonly string address;
        readonly int portNumber;

        internal NetworkPlayer(int index, string address, int port)
        {
            this.index = index;
            this.address = address;
            portNumber = port;
        }

        public string ipAddress
        {
            get { return address ?? "127.0.0.1"; }
        }

        public int port
        {
            get { return portNumber; }
        }

        public static bool operator ==(NetworkPlayer a, NetworkPlayer b)
        {
            return a.index == b.index;
        }

        public static bool operator !=(NetworkPlayer a, NetworkPlayer b)
        {
            return a.index != b.index;
        }

        public bool Equals(NetworkPlayer other)
        {
            return index == other.index;
        }

        public override bool Equals(object other)
        {
            return other is NetworkPlayer p && Equals(p);
        }

        public override int GetHashCode()
        {
            return index;
        }

        public override string ToString()
        {
            return index.ToString();
        }
    }
}
