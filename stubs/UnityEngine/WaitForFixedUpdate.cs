// Stands in for UnityEngine.WaitForFixedUpdate: a coroutine waits for the next frame's step.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
