// Stands in for UnityEngine.GUI: the skin and the control logic GUILayout's controls share, recorded for the host instead of drawn.
namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>
        /// A null skin stays null in this stub, whereas Unity substitutes its built-in default skin
        /// when the skin is set to null.
        /// </summary>
        public static GUISkin skin { get; set; }

        internal static bool DoButton(string caption)
        {
            EngineHost.RecordGui("Button", caption);
            return EngineHost.TakeGuiClick(caption);
        }

        internal static string DoText(string kind, string value, char mask)
        {
            string typed;
            if (EngineHost.TakeGuiTyped(out typed))
                value = typed;
            value = value ?? "";
            EngineHost.RecordGui(kind, mask == '\0' ? value : new string(mask, value.Length));
            return value;
        }

        internal static bool DoToggle(bool value, string caption)
        {
            if (EngineHost.TakeGuiClick(caption))
                value = !value;
            EngineHost.RecordGui("Toggle", (value ? "[x] " : "[ ] ") + caption);
            return value;
        }

        internal static int DoGrid(int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (EngineHost.TakeGuiClick(texts[i]))
                {
                    selected = i;
                    break;
                }
            }
            string[] shown = new string[texts.Length];
            for (int i = 0; i < texts.Length; i++)
                shown[i] = i == selected ? "[" + texts[i] + "]" : texts[i];
            EngineHost.RecordGui("SelectionGrid", string.Join(" | ", shown));
            return selected;
        }
    }
}
