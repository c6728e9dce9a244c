// Stands in for UnityEngine.SerializeField: a non-public field that Instantiate and placeholders treat as serialized.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
