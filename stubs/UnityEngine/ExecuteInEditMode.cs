// Stands in for UnityEngine.ExecuteInEditMode; there is no editor here, so it changes nothing.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
