// The start's commands: feeds the engine stand-in as the Unity player would and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GamePlayer
{
    public class Host
    {
        readonly TextWriter output;
        public bool Ended { get; private set; }

        public Host(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Resets the engine, registers the scenes and opens the first one (BuildSetup's first instant scene by default).</summary>
        public void Start(string firstScene)
        {
            EngineHost.Reset();
            EngineHost.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
            Scenes.Register();
            Prefabs.Prepare();
            Guard(() => EngineHost.LoadScene(firstScene ?? BuildSetup.InstantScenes[0].Key));
            Frame(1);
        }

        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "click": Deliver(argument, "OnClick"); break;
                case "mouse": Deliver(argument, "OnMouseDown"); break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(argument, true, out key)) { output.WriteLine("no key " + argument); return; }
                    EngineHost.PressKey(key);
                    Frame(2);
                    break;
                case "gui": EngineHost.ClickGui(argument); Frame(1); break;
                case "type": TypeText(argument); break;
                case "wait":
                    float seconds;
                    if (!float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) { output.WriteLine("no time " + argument); return; }
                    Guard(() => EngineHost.Run(seconds));
                    break;
                case "scene": Guard(() => Application.LoadLevel(argument)); Frame(1); break;
                case "show": Show(); break;
                case "quit": Guard(Application.Quit); break;
                default: output.WriteLine("unknown command " + command); return;
            }
            if (EngineHost.QuitRequested) Ended = true;
        }

        void Frame(int count)
        {
            for (int i = 0; i < count && !EngineHost.QuitRequested; i++) Guard(EngineHost.Frame);
        }

        void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                output.WriteLine("Exception: " + e);
            }
        }

        static IEnumerable<GameObject> Active()
        {
            return EngineHost.Roots.Where(r => r != null && r.activeSelf).SelectMany(r => Walk(r.transform));
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            yield return t.gameObject;
            foreach (Transform child in t.Cast<Transform>().ToList())
            {
                if (child != null && child.gameObject.activeSelf)
                    foreach (var go in Walk(child)) yield return go;
            }
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>A component the object holds; unlike GetComponent, never adds one to a placeholder.</summary>
        static T Own<T>(GameObject go) where T : Component
        {
            return go.GetComponents<Component>().OfType<T>().FirstOrDefault();
        }

        static bool Receives(GameObject go, string message)
        {
            return go.GetComponents<Component>().Any(c => c != null && c.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
        }

        /// <summary>The active object with that name or path, else the one whose UILabel, on it or its children, shows that text.</summary>
        GameObject Find(string name, string message)
        {
            var active = Active().ToList();
            var named = active.Where(go => go.name == name || PathOf(go.transform).EndsWith(name) && name.Contains("/")).ToList();
            var target = named.FirstOrDefault(go => Receives(go, message)) ?? named.FirstOrDefault();
            if (target != null) return target;
            foreach (var label in active.Select(Own<UILabel>).Where(l => l != null && l.text == name))
            {
                for (Transform t = label.transform; t != null; t = t.parent)
                {
                    if (Receives(t.gameObject, message)) return t.gameObject;
                }
                return label.gameObject;
            }
            return null;
        }

        void Deliver(string name, string message)
        {
            GameObject target = Find(name, message);
            if (target == null)
            {
                output.WriteLine("nothing named " + name);
                return;
            }
            Guard(() => target.SendMessage(message, SendMessageOptions.DontRequireReceiver));
            Frame(1);
        }

        void TypeText(string text)
        {
            GameObject selected = UICamera.selectedObject;
            UIInput input = selected != null ? Own<UIInput>(selected) : null;
            if (input != null) input.text = text;
            else EngineHost.TypeGui(text);
            Frame(1);
        }

        void Show()
        {
            output.WriteLine("scene " + Application.loadedLevelName);
            foreach (var go in Active())
            {
                int depth = 0;
                for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
                string line = new string(' ', depth * 2) + go.name;
                UILabel label = Own<UILabel>(go);
                if (label != null && !string.IsNullOrEmpty(label.text)) line += " \"" + label.text + "\"";
                UISprite sprite = Own<UISprite>(go);
                if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line += " [" + sprite.spriteName + "]";
                output.WriteLine(line);
            }
            foreach (var control in EngineHost.GuiControls)
            {
                output.WriteLine("gui " + control.Kind + " \"" + control.Text + "\"");
            }
        }
    }
}
