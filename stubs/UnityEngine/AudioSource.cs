// Stands in for UnityEngine.AudioSource: plays clips (silently), tracking what plays and for how long.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time < startTime + clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
