// Stands in for UnityEngine.ParticleSystem (Unity 4 API): emitter settings and play state (nothing is drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;

        public Color startColor { get; set; } = Color.white;
        public float startDelay { get; set; }
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Play(bool withChildren)
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Stop(bool withChildren)
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Clear()
        {
        }

        public void Emit(int count)
        {
        }
    }
}
