// Stands in for UnityEngine.Texture: an image asset's size and sampling settings.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int texWidth;
        internal int texHeight;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return texWidth; }
            set { texWidth = value; }
        }

        public virtual int height
        {
            get { return texHeight; }
            set { texHeight = value; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }
}
