// Stands in for UnityEngine.GUI: immediate-mode controls, recorded for the host instead of drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin currentSkin;
        static GUISkin defaultSkin;

        public static GUISkin skin
        {
            get { return currentSkin ?? (defaultSkin ?? (defaultSkin = new GUISkin { name = "GameSkin" })); }
            set { currentSkin = value; }
        }

        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static Color contentColor = Color.white;
        public static bool enabled = true;
        public static bool changed;
        public static int depth;
        public static string tooltip = "";

        internal static void Reset()
        {
            currentSkin = null;
            color = backgroundColor = contentColor = Color.white;
            enabled = true;
            changed = false;
            depth = 0;
        }

        internal static bool DoButton(string caption)
        {
            EngineHost.RecordGui("Button", caption);
            if (!enabled || !EngineHost.TakeGuiClick(caption))
                return false;
            changed = true;
            return true;
        }

        internal static string DoText(string kind, string value, char mask)
        {
            string typed;
            if (EngineHost.TakeGuiTyped(enabled, out typed))
            {
                value = typed;
                changed = true;
            }
            value = value ?? "";
            EngineHost.RecordGui(kind, mask == '\0' ? value : new string(mask, value.Length));
            return value;
        }

        internal static bool DoToggle(bool value, string caption)
        {
            if (enabled && EngineHost.TakeGuiClick(caption))
            {
                value = !value;
                changed = true;
            }
            EngineHost.RecordGui("Toggle", (value ? "[x] " : "[ ] ") + caption);
            return value;
        }

        internal static int DoGrid(string kind, int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (enabled && EngineHost.TakeGuiClick(texts[i]))
                {
                    changed = changed || selected != i;
                    selected = i;
                    break;
                }
            }
            string[] shown = new string[texts.Length];
            for (int i = 0; i < texts.Length; i++)
                shown[i] = i == selected ? "[" + texts[i] + "]" : texts[i];
            EngineHost.RecordGui(kind, string.Join(" | ", shown));
            return selected;
        }

        internal static string[] Captions(GUIContent[] contents)
        {
            string[] texts = new string[contents.Length];
            for (int i = 0; i < contents.Length; i++)
                texts[i] = contents[i].Caption;
            return texts;
        }

        public static void Label(Rect position, string text)
        {
            EngineHost.RecordGui("Label", text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            EngineHost.RecordGui("Label", text);
        }

        public static void Label(Rect position, GUIContent content)
        {
            EngineHost.RecordGui("Label", content.Caption);
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            EngineHost.RecordGui("Label", content.Caption);
        }

        public static void Label(Rect position, Texture image)
        {
            EngineHost.RecordGui("Image", image != null ? image.name : "");
        }

        public static void Box(Rect position, string text)
        {
            EngineHost.RecordGui("Box", text);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            EngineHost.RecordGui("Box", text);
        }

        public static bool Button(Rect position, string text)
        {
            return DoButton(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return DoButton(text);
        }

        public static bool Button(Rect position, GUIContent content)
        {
            return DoButton(content.Caption);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return DoButton(content.Caption);
        }

        public static bool Button(Rect position, Texture image)
        {
            return DoButton(image != null ? image.name : "");
        }

        public static string TextField(Rect position, string text)
        {
            return DoText("TextField", text, '\0');
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            return DoText("TextField", text, '\0');
        }

        public static string PasswordField(Rect position, string password, char maskChar)
        {
            return DoText("PasswordField", password, maskChar);
        }

        public static string TextArea(Rect position, string text)
        {
            return DoText("TextArea", text, '\0');
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return DoToggle(value, text);
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            return DoGrid("SelectionGrid", selected, texts);
        }

        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            return DoGrid("Toolbar", selected, texts);
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            EngineHost.RecordGui("Window", text);
            func(id);
            return clientRect;
        }

        public static void DragWindow()
        {
        }

        public static void DragWindow(Rect position)
        {
        }
    }
}
