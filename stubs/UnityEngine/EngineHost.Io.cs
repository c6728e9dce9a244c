// Stands in for the Unity player's input, IMGUI, PlayerPrefs and web plumbing: the host's side of them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public class GuiControl
        {
            public string Kind;
            public string Text;

            public override string ToString()
            {
                return Kind + ": " + Text;
            }
        }

        static List<GuiControl> guiPass;
        static string guiClick;
        static int guiSkip;
        static int guiSeen;
        static string guiTyped;
        static int guiTextFields;
        static int typeTarget;
        static int lastTyped = -1;
        static string lastTypedLayout;
        static bool typedThisPass;
        static string prefsPath;

        public static Vector3 MousePosition { get; set; }

        public static List<GuiControl> GuiControls { get; private set; } = new List<GuiControl>();

        public static Dictionary<string, string> HostMap { get; } = new Dictionary<string, string>();

        public static string PrefsPath
        {
            get { return prefsPath; }
            set
            {
                prefsPath = value;
                PlayerPrefs.Forget();
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.down.Add(key);
            Input.held.Add(key);
        }

        /// <summary>Clicks the nth control of a pass with that caption (the first by default).</summary>
        public static void ClickGui(string caption, int nth = 1)
        {
            guiClick = caption;
            guiSkip = nth - 1;
        }

        public static void TypeGui(string text)
        {
            guiTyped = text;
        }

        internal static void RecordGui(string kind, string text)
        {
            if (guiPass != null)
                guiPass.Add(new GuiControl { Kind = kind, Text = text ?? "" });
        }

        /// <summary>
        /// Unlike Unity, where a button fires on a mouse event over its rectangle, a queued click
        /// here goes to the nth control in one GUI pass whose caption matches, and is then used up.
        /// </summary>
        internal static bool TakeGuiClick(string caption)
        {
            if (guiClick == null || caption != guiClick || guiSeen++ < guiSkip)
                return false;
            guiClick = null;
            return true;
        }

        /// <summary>
        /// Unity routes typed text to the field with keyboard focus; here queued text goes to one
        /// text field per GUI pass: the first, or, while the layout matches the last pass that took
        /// typing, the field after the one last typed into (typed into field 0 of three, the next
        /// TypeGui fills field 1).
        /// </summary>
        internal static bool TakeGuiTyped(out string text)
        {
            int field = guiTextFields++;
            text = null;
            if (guiTyped == null || field != typeTarget)
                return false;
            text = guiTyped;
            guiTyped = null;
            lastTyped = field;
            typedThisPass = true;
            return true;
        }

        static string Layout(List<GuiControl> controls, out int textFields)
        {
            var sb = new System.Text.StringBuilder();
            textFields = 0;
            foreach (GuiControl c in controls)
            {
                bool field = c.Kind == "TextField" || c.Kind == "PasswordField" || c.Kind == "TextArea";
                if (field)
                    textFields++;
                sb.Append(c.Kind).Append(':').Append(field || c.Kind == "Toggle" || c.Kind == "SelectionGrid" ? "" : c.Text).Append('\n');
            }
            return sb.ToString();
        }

        static partial void BeginGuiPass()
        {
            int fields;
            string layout = Layout(GuiControls, out fields);
            typeTarget = layout == lastTypedLayout && lastTyped + 1 < fields ? lastTyped + 1 : 0;
            guiPass = new List<GuiControl>();
            guiTextFields = 0;
            guiSeen = 0;
            typedThisPass = false;
        }

        static partial void EndGuiPass()
        {
            GuiControls = guiPass ?? new List<GuiControl>();
            guiPass = null;
            int fields;
            string layout = Layout(GuiControls, out fields);
            if (typedThisPass || layout != lastTypedLayout)
                lastTypedLayout = typedThisPass ? layout : null;
        }

        static partial void EndInputFrame()
        {
            Input.up.Clear();
            foreach (KeyCode key in Input.down)
            {
                if (holding.Contains(key))
                    continue;
                Input.held.Remove(key);
                Input.up.Add(key);
            }
            Input.down.Clear();
        }

        /// <summary>Keys the host holds down over several frames, until it releases them.</summary>
        static readonly HashSet<KeyCode> holding = new HashSet<KeyCode>();

        public static void HoldKey(KeyCode key)
        {
            holding.Add(key);
            PressKey(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            holding.Remove(key);
            Input.held.Remove(key);
            Input.up.Add(key);
        }

        static partial void ResetIo()
        {
            holding.Clear();
            Input.down.Clear();
            Input.held.Clear();
            Input.up.Clear();
            MousePosition = Vector3.zero;
            GuiControls = new List<GuiControl>();
            guiPass = null;
            guiClick = null;
            guiTyped = null;
            lastTyped = -1;
            lastTypedLayout = null;
            Network.Reset();
            prefsPath = null;
            PlayerPrefs.Forget();
        }
    }
}
