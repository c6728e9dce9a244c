// Stands in for UnityEngine.Texture: an image asset (its pixels and size go unread here).
namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture()
        {
        }
    }
}
