// Stands in for UnityEngine.TextureWrapMode: texture addressing.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }
}
