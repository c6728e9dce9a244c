// Stands in for UnityEngine.Renderer: makes an object visible; holds its materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool enabledFlag = true;
        Material shared;
        bool instanced;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public bool isVisible
        {
            // This only checks enabled and active; Unity's isVisible is true only while some
            // camera renders the object.
            get { return enabledFlag && (object)gameObject != null && gameObject.activeInHierarchy; }
        }

        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared != null ? new Material(shared) : new Material(Shader.Find("Diffuse"));
                    instanced = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                instanced = true;
            }
        }
    }
}
