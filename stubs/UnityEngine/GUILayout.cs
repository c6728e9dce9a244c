// Stands in for UnityEngine.GUILayout: auto-laid-out IMGUI controls, recorded for the host in call order.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
            EngineHost.RecordGui("Label", text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextField", text, '\0');
        }

        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options)
        {
            return GUI.DoText("PasswordField", password, maskChar);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextArea", text, '\0');
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return GUI.DoToggle(value, text);
        }

        /// <summary>
        /// Here xCount and the layout options are ignored, and the texts are recorded as one row,
        /// while Unity lays the grid out in xCount columns.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return GUI.DoGrid(selected, texts);
        }

        /// <summary>
        /// Space, FlexibleSpace and the Begin/End groups have empty bodies here, because nothing is
        /// laid out.
        /// </summary>
        public static void Space(float pixels)
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }
    }
}
