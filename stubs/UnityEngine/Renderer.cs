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
            get { return enabledFlag && (object)gameObject != null && gameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                instanced = false;
            }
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

        public Material[] sharedMaterials
        {
            get { return shared != null ? new[] { shared } : new Material[0]; }
            set { sharedMaterial = value.Length > 0 ? value[0] : null; }
        }

        public Material[] materials
        {
            get { return new[] { material }; }
            set { material = value.Length > 0 ? value[0] : null; }
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
    }
}
