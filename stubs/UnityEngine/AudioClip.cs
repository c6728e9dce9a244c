// Stands in for UnityEngine.AudioClip: a sound asset (silent here; only its length matters).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip()
        {
        }

        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }
}
