// Stands in for UnityEngine.GUIContent: the text, image and tooltip of an IMGUI control.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public Texture image;
        public string tooltip;

        public static GUIContent none
        {
            get { return new GUIContent(""); }
        }

        public GUIContent()
            : this("", null, "")
        {
        }

        public GUIContent(string text)
            : this(text, null, "")
        {
        }

        public GUIContent(Texture image)
            : this("", image, "")
        {
        }

        public GUIContent(string text, Texture image)
            : this(text, image, "")
        {
        }

        public GUIContent(string text, string tooltip)
            : this(text, null, tooltip)
        {
        }

        public GUIContent(string text, Texture image, string tooltip)
        {
            this.text = text;
            this.image = image;
            this.tooltip = tooltip;
        }

        internal string Caption
        {
            get
            {
                if (!string.IsNullOrEmpty(text))
                    return text;
                return image != null ? image.name : "";
            }
        }
    }
}
