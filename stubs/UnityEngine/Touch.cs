// Stands in for UnityEngine.Touch: one finger on the screen (the host has none).
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }
}
