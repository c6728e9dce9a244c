// Stands in for UnityEngine.Texture2D: a 2D image; LoadImage reads a PNG or JPEG's size from its header.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Texture2D()
            : this(8, 8)
        {
        }

        public Texture2D(int width, int height)
        {
            texWidth = width;
            texHeight = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
            : this(width, height)
        {
            this.format = format;
        }

        public TextureFormat format { get; private set; } = TextureFormat.ARGB32;

        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !(ReadPng(data, out w, out h) || ReadJpeg(data, out w, out h)))
            {
                texWidth = 8;
                texHeight = 8;
                return false;
            }
            texWidth = w;
            texHeight = h;
            return true;
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Resize(int width, int height)
        {
            texWidth = width;
            texHeight = height;
        }

        static bool ReadPng(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 24 || d[0] != 0x89 || d[1] != (byte)'P' || d[2] != (byte)'N' || d[3] != (byte)'G')
                return false;
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return w > 0 && h > 0;
        }

        static bool ReadJpeg(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF)
                    return false;
                byte marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }
    }
}
