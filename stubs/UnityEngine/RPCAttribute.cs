// Stands in for UnityEngine's [RPC] attribute: marks a method remote peers may call.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPCAttribute : Attribute
    {
    }
}
