// Stands in for UnityEngine.AudioSource: plays clips (silently), tracking what plays and for how long.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time < startTime + clip.length); }
        }

        public float time
        {
            get { return isPlaying ? Time.time - startTime : 0f; }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}
