// Stands in for UnityEngine.AudioClip: a sound asset (placeholders are silent and of no length).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
    }
}
