// Stands in for UnityEngine.Shader: a shader, known by name.
namespace UnityEngine
{
    public class Shader : Object
    {
        Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }
}
