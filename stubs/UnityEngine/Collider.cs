// Stands in for UnityEngine.Collider: the shape that takes clicks and touches.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }
    }
}
