// Stands in for UnityEngine.Light: a light's settings.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public LightType type { get; set; }
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; }
        public float range { get; set; }
        public float spotAngle { get; set; }
    }
}
