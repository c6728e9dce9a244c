// Stands in for UnityEngine.AudioListener: the ears of the scene and the global volume.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; }
    }
}
