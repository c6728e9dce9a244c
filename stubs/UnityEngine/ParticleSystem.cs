// Stands in for UnityEngine.ParticleSystem (Unity 4 API): emitter settings (nothing is drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; }
    }
}
