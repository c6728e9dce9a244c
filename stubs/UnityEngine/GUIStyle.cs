// Stands in for UnityEngine.GUIStyle: how an IMGUI control looks (kept as plain settings).
namespace UnityEngine
{
    public class GUIStyle
    {
        public string name = "";
        public Font font;
        public int fontSize;
        public bool wordWrap;
        public bool richText = true;
        public bool stretchWidth;
        public bool stretchHeight;
        public float fixedWidth;
        public float fixedHeight;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            font = other.font;
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            richText = other.richText;
            stretchWidth = other.stretchWidth;
            stretchHeight = other.stretchHeight;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
        }

        public static GUIStyle none
        {
            get { return new GUIStyle(); }
        }

        public static implicit operator GUIStyle(string styleName)
        {
            GUISkin skin = GUI.skin;
            return skin != null ? skin.GetStyle(styleName) : new GUIStyle { name = styleName };
        }
    }
}
