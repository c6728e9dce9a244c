// The start's commands: feeds the engine stand-in as the Unity player would and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GamePlayer
{
    /// <summary>
    /// Runs the game from text commands: Execute turns each line into a message to a scene object,
    /// key or GUI input, or a timed run on EngineHost, then lets frames pass. Exceptions from game
    /// code are printed instead of thrown, so a script keeps going. Show prints what is on screen.
    /// </summary>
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
            // GAME_PREFS, when set, names the prefs file; otherwise it lies in the user's local
            // application data folder.
            EngineHost.PrefsPath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LaneGame", "PlayerPrefs.json");
            // Server names are mapped before any scene loads, so scene startup already uses
            // ServerAuthority.
            MapServers();
            Scenes.Register();
            Prefabs.Prepare();
            // The InstantScenes lookup is inside Guard, so an empty list prints an exception
            // instead of throwing.
            Guard(() => EngineHost.LoadScene(firstScene ?? BuildSetup.InstantScenes[0].Key));
            Frame(1);
        }

        /// <summary>Where the code's server names go: the web server stand-in that GAME_SERVER names (host:port on this machine), else a port where nothing listens.</summary>
        static string ServerAuthority
        {
            get { return Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:9"; }
        }

        /// <summary>Sends every server name the code holds (GlobalSetup's addresses, each publisher's asset-bundle servers) to ServerAuthority.</summary>
        static void MapServers()
        {
            EngineHost.HostMap.Clear();
            const BindingFlags any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            // Every static string field of GlobalSetup, public or private, is a candidate; the
            // loop below filters them.
            var names = typeof(GlobalSetup).GetFields(any).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(null)).ToList();
            MethodInfo create = typeof(PartnerSetup).GetMethod("CreatePublisherConfig", any);
            foreach (PublisherKind publisher in Enum.GetValues(typeof(PublisherKind)))
            {
                // One config is built per PublisherKind value, and each of its instance fields is
                // read as a string sequence, so every field must hold one.
                object config = create.Invoke(null, new object[] { publisher });
                foreach (FieldInfo servers in config.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    names.AddRange((IEnumerable<string>)servers.GetValue(config));
            }
            foreach (string name in names.Where(n => n != null))
            {
                Uri uri;
                // An absolute http or https address maps only its host name, whatever its port or
                // path.
                if (Uri.TryCreate(name, UriKind.Absolute, out uri) && uri.Scheme.StartsWith("http"))
                    EngineHost.HostMap[uri.Host] = ServerAuthority;
                else if (name.Contains(".") && Uri.CheckHostName(name) == UriHostNameType.Dns)
                    EngineHost.HostMap[name] = ServerAuthority;
            }
        }

        /// <summary>
        /// Splits at the first space, so "hold LeftShift+W 1.5" gives command hold and argument
        /// "LeftShift+W 1.5".
        /// </summary>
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
                // Each Deliver runs its own frame, so the press and the release land in separate
                // frames.
                case "press":
                    Deliver(argument, "OnPress", true);
                    Deliver(argument, "OnPress", false);
                    break;
                case "key":
                    var keys = Keys(argument);
                    if (keys == null) return;
                    keys.ForEach(EngineHost.PressKey);
                    Frame(2);
                    break;
                case "hold":
                    // The last space splits keys from seconds: "A+D 0.5" holds A and D through 0.5
                    // seconds of play, then releases both and runs one frame.
                    int last = argument.LastIndexOf(' ');
                    float held;
                    var holdKeys = last < 0 ? null : Keys(argument.Substring(0, last));
                    if (holdKeys == null || !float.TryParse(argument.Substring(last + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out held))
                    {
                        output.WriteLine("no hold " + argument);
                        return;
                    }
                    holdKeys.ForEach(EngineHost.HoldKey);
                    Guard(() => EngineHost.Run(held));
                    holdKeys.ForEach(EngineHost.ReleaseKey);
                    Frame(1);
                    break;
                case "gui":
                    // A trailing #N picks the N-th control with that text, as in "Play#2"; a
                    // non-number after # stays part of the text.
                    int mark = argument.LastIndexOf('#'), nth;
                    if (mark > 0 && int.TryParse(argument.Substring(mark + 1), out nth)) EngineHost.ClickGui(argument.Substring(0, mark), nth);
                    else EngineHost.ClickGui(argument);
                    Frame(1);
                    break;
                case "type": TypeText(argument); break;
                case "wait":
                    float seconds;
                    if (!float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) { output.WriteLine("no time " + argument); return; }
                    Guard(() => EngineHost.Run(seconds));
                    break;
                case "scene": Guard(() => Application.LoadLevel(argument)); Frame(1); break;
                case "show": Show(); break;
                case "quit": Guard(Application.Quit); Frame(1); break;
                default: output.WriteLine("unknown command " + command); return;
            }
            // Checked after every command that ran, so quits asked by game code also end the
            // session.
            if (EngineHost.QuitRequested) Ended = true;
        }

        /// <summary>Keys held together, named as Unity's KeyCode names them and joined by '+'; null (and a note) for a name that is none.</summary>
        List<KeyCode> Keys(string names)
        {
            var keys = new List<KeyCode>();
            foreach (string name in names.Split('+'))
            {
                KeyCode key;
                if (!Enum.TryParse(name, true, out key))
                {
                    output.WriteLine("no key " + name);
                    return null;
                }
                keys.Add(key);
            }
            return keys;
        }

        /// <summary>
        /// Each frame is guarded on its own, so one failing frame does not stop the rest.
        /// </summary>
        void Frame(int count)
        {
            // The frame in which the game asks to quit still ends, sending OnApplicationQuit; none follows it.
            for (int i = 0; i < count; i++)
            {
                Guard(EngineHost.Frame);
                if (EngineHost.QuitRequested) break;
            }
        }

        /// <summary>
        /// Catches every exception, prints it with its stack trace through ToString, and lets the
        /// script carry on with the next command.
        /// </summary>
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

        /// <summary>
        /// Yields every active root and, depth-first in child order, each descendant whose own
        /// activeSelf is true; an inactive object hides its whole subtree, and destroyed roots are
        /// skipped.
        /// </summary>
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
            return go.GetComponents<T>().FirstOrDefault();
        }

        /// <summary>
        /// True when any component's class or a base class declares an instance method of that
        /// name, public or private, with any parameters; missing components are skipped.
        /// </summary>
        static bool Receives(GameObject go, string message)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                for (Type type = c != null ? c.GetType() : null; type != null; type = type.BaseType)
                {
                    if (type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == message))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The active object with that name or path, else the one whose UILabel, on it or its children, shows that text; NAME#N is
        /// the N-th of several active objects of one name or path.
        /// </summary>
        GameObject Find(string name, string message)
        {
            var active = Active().ToList();
            int hash = name.LastIndexOf('#');
            int nth;
            // NAME#N counts only name or path matches, from 1, ignoring handlers; N below 1 gives
            // the first match.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
                return active.Where(go => Named(go, name.Substring(0, hash))).Skip(nth - 1).FirstOrDefault();
            var named = active.Where(go => Named(go, name)).ToList();
            // Among objects of one name, the first that handles the message wins, else the first
            // found.
            var target = named.FirstOrDefault(go => Receives(go, message)) ?? named.FirstOrDefault();
            if (target != null) return target;
            // The fallback returns on the first label with exactly that text: the nearest object
            // from the label upward that handles the message, else the label's object.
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

        /// <summary>
        /// &amp;&amp; binds before ||: an exact name always matches, and a name with a slash also
        /// matches the end of the full path, so "Panel/Play" finds "UI/Panel/Play".
        /// </summary>
        static bool Named(GameObject go, string name)
        {
            return go.name == name || PathOf(go.transform).EndsWith(name) && name.Contains("/");
        }

        /// <summary>
        /// Looks up the target for this message, sends it and runs one frame; with no target it
        /// prints a note and runs no frame.
        /// </summary>
        void Deliver(string name, string message, object value = null)
        {
            GameObject target = Find(name, message);
            if (target == null)
            {
                output.WriteLine("nothing named " + name);
                return;
            }
            Guard(() => target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver));
            Frame(1);
        }

        /// <summary>
        /// Replaces the whole text of a UIInput on UICamera's selected object; with no such input
        /// the text goes to EngineHost.TypeGui. One frame follows either way.
        /// </summary>
        void TypeText(string text)
        {
            GameObject selected = UICamera.selectedObject;
            UIInput input = selected != null ? Own<UIInput>(selected) : null;
            if (input != null) input.text = text;
            else EngineHost.TypeGui(text);
            Frame(1);
        }

        /// <summary>
        /// Prints the scene name, then each active object indented two spaces per ancestor, with
        /// label text in quotes, sprite name in brackets and Attackable position and health, then
        /// one line per GUI control.
        /// </summary>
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
                Attackable unit = Own<Attackable>(go);
                if (unit != null)
                {
                    Vector3 at = go.transform.position;
                    // Slots are x, HP, MaxHP, y; y shows only past 0.01 either way, so x 3.24, y
                    // 0, HP 40.4 of 100 prints " (x 3.2, hp 40/100)".
                    line += string.Format(System.Globalization.CultureInfo.InvariantCulture, Mathf.Abs(at.y) > 0.01f ? " (x {0:0.0}, y {3:0.0}, hp {1:0}/{2:0})" : " (x {0:0.0}, hp {1:0}/{2:0})", at.x, unit.HP, unit.MaxHP, at.y);
                }
                output.WriteLine(line);
            }
            foreach (var control in EngineHost.GuiControls)
            {
                output.WriteLine("gui " + control.Kind + " \"" + control.Text + "\"");
            }
        }
    }
}
