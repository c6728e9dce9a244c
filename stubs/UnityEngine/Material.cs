// Stands in for UnityEngine.Material: a shader with its colour and texture slots.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            name = source.name;
            textures = new Dictionary<string, Texture>(source.textures);
            color = source.color;
        }

        public Color color { get; set; } = Color.white;

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            // An unknown name gives null silently here, while Unity logs an error when the shader
            // lacks that property.
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }
    }
}
