// Stands in for UnityEngine.GUISkin: the set of styles IMGUI controls draw with.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle toggle = new GUIStyle { name = "toggle" };
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle textField = new GUIStyle { name = "textfield" };
        public GUIStyle textArea = new GUIStyle { name = "textarea" };
        public GUIStyle window = new GUIStyle { name = "window" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style = FindStyle(styleName);
            if (style == null)
                Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return style ?? new GUIStyle { name = styleName };
        }

        public GUIStyle FindStyle(string styleName)
        {
            var all = new List<GUIStyle> { box, button, toggle, label, textField, textArea, window };
            all.AddRange(customStyles);
            foreach (GUIStyle s in all)
            {
                if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase))
                    return s;
            }
            return null;
        }
    }
}
