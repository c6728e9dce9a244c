// Stands in for UnityEngine.Input: keys, buttons and mouse as the host feeds them, one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>
        /// These button bindings are fixed in this stub, while Unity reads them from the project's
        /// input settings.
        /// </summary>
        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
            { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
            { "Jump", new[] { KeyCode.Space } },
            { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 } },
            { "Cancel", new[] { KeyCode.Escape, KeyCode.JoystickButton1 } }
        };

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetButton(string buttonName)
        {
            return Any(buttonName, held);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Any(buttonName, down);
        }

        static bool Any(string buttonName, HashSet<KeyCode> set)
        {
            KeyCode[] keys;
            // An undefined button name gives false in this stub, unlike Unity, which throws an
            // ArgumentException.
            if (!buttons.TryGetValue(buttonName, out keys))
                return false;
            foreach (KeyCode k in keys)
            {
                if (set.Contains(k))
                    return true;
            }
            return false;
        }

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }

        public static Vector3 mousePosition
        {
            get { return EngineHost.MousePosition; }
        }
    }
}
