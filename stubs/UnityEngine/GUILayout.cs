// Stands in for UnityEngine.GUILayout: auto-laid-out IMGUI controls, recorded for the host in call order.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Label", text);
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Label", text);
        }

        public static void Label(GUIContent content, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Label", content.Caption);
        }

        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Label", content.Caption);
        }

        public static void Label(Texture image, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Image", image != null ? image.name : "");
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Box", text);
        }

        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Box", text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return GUI.DoButton(content.Caption);
        }

        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoButton(content.Caption);
        }

        public static bool Button(Texture image, params GUILayoutOption[] options)
        {
            return GUI.DoButton(image != null ? image.name : "");
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextField", text, '\0');
        }

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextField", text, '\0');
        }

        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextField", text, '\0');
        }

        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options)
        {
            return GUI.DoText("PasswordField", password, maskChar);
        }

        public static string PasswordField(string password, char maskChar, int maxLength, params GUILayoutOption[] options)
        {
            return GUI.DoText("PasswordField", password, maskChar);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextArea", text, '\0');
        }

        public static string TextArea(string text, int maxLength, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextArea", text, '\0');
        }

        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextArea", text, '\0');
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return GUI.DoToggle(value, text);
        }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoToggle(value, text);
        }

        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options)
        {
            return GUI.DoToggle(value, content.Caption);
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return GUI.DoGrid("SelectionGrid", selected, texts);
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoGrid("SelectionGrid", selected, texts);
        }

        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, params GUILayoutOption[] options)
        {
            return GUI.DoGrid("SelectionGrid", selected, GUI.Captions(contents));
        }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            return GUI.DoGrid("Toolbar", selected, texts);
        }

        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoGrid("Toolbar", selected, texts);
        }

        public static void Space(float pixels)
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            if (!string.IsNullOrEmpty(text))
                EngineHost.RecordGui("Label", text);
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            if (!string.IsNullOrEmpty(text))
                EngineHost.RecordGui("Label", text);
        }

        public static void EndVertical()
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void BeginArea(Rect screenRect, string text)
        {
            if (!string.IsNullOrEmpty(text))
                EngineHost.RecordGui("Label", text);
        }

        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
        }

        public static void BeginArea(Rect screenRect, string text, GUIStyle style)
        {
            BeginArea(screenRect, text);
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            return GUI.Window(id, screenRect, func, text);
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Window(id, screenRect, func, text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption("Width", width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption("Height", height);
        }

        public static GUILayoutOption MinWidth(float minWidth)
        {
            return new GUILayoutOption("MinWidth", minWidth);
        }

        public static GUILayoutOption MaxWidth(float maxWidth)
        {
            return new GUILayoutOption("MaxWidth", maxWidth);
        }

        public static GUILayoutOption MinHeight(float minHeight)
        {
            return new GUILayoutOption("MinHeight", minHeight);
        }

        public static GUILayoutOption MaxHeight(float maxHeight)
        {
            return new GUILayoutOption("MaxHeight", maxHeight);
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption("ExpandWidth", expand);
        }

        public static GUILayoutOption ExpandHeight(bool expand)
        {
            return new GUILayoutOption("ExpandHeight", expand);
        }
    }
}
