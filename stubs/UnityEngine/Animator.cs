// Stands in for UnityEngine.Animator: a state machine's settings (nothing animates).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public bool applyRootMotion { get; set; }
    }
}
