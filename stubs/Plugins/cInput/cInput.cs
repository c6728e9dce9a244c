// Stands in for the cInput plug-in: keys bound to action names, read through UnityEngine.Input.
using System;
using System.Collections.Generic;
using UnityEngine;

public class cInput : MonoBehaviour
{
    internal class Binding
    {
        public string action;
        public KeyCode[] keys = new KeyCode[2];
        public KeyCode[] modifiers = new KeyCode[2];
    }

    internal static readonly List<Binding> bindings = new List<Binding>();
    static readonly List<KeyCode> modifierKeys = new List<KeyCode>();
    static cInput mInstance;

    public static void Init()
    {
        if (mInstance != null)
            return;
        GameObject go = new GameObject("cInput");
        DontDestroyOnLoad(go);
        mInstance = go.AddComponent<cInput>();
    }

    public static void SetKey(string action, string primary, string secondary = "None", string primaryModifier = "None", string secondaryModifier = "None")
    {
        Binding b = Find(action);
        if (b == null)
        {
            b = new Binding { action = action };
            bindings.Add(b);
        }
        // Bindings are kept only in memory in this stub, whereas cInput stores them in PlayerPrefs
        // so they last between sessions.
        b.keys[0] = Parse(primary);
        b.keys[1] = Parse(secondary);
        b.modifiers[0] = Parse(primaryModifier);
        b.modifiers[1] = Parse(secondaryModifier);
    }

    public static void AddModifier(KeyCode modifierKey)
    {
        if (!modifierKeys.Contains(modifierKey))
            modifierKeys.Add(modifierKey);
    }

    public static bool GetKey(string action)
    {
        return Check(action, Input.GetKey);
    }

    public static bool GetKeyDown(string action)
    {
        return Check(action, Input.GetKeyDown);
    }

    internal static bool IsModifier(KeyCode key)
    {
        return modifierKeys.Contains(key);
    }

    static bool Check(string action, Func<KeyCode, bool> test)
    {
        Binding b = Find(action);
        if (b == null)
            return false;
        for (int i = 0; i < 2; i++)
            if (b.keys[i] != KeyCode.None && test(b.keys[i]) && ModifierHeld(b.modifiers[i]))
                return true;
        return false;
    }

    static bool ModifierHeld(KeyCode modifier)
    {
        if (modifier != KeyCode.None)
            return Input.GetKey(modifier);
        foreach (KeyCode m in modifierKeys)
            if (Input.GetKey(m))
                return false;
        return true;
    }

    static Binding Find(string action)
    {
        return bindings.Find(b => b.action == action);
    }

    static KeyCode Parse(string name)
    {
        KeyCode key;
        // A name that is not a KeyCode becomes None here, so the mouse and joystick axis names
        // that cInput accepts never trigger in this stub.
        return Enum.TryParse(name, out key) ? key : KeyCode.None;
    }

    void Update()
    {
        cGUI.Poll();
    }

    void OnGUI()
    {
        cGUI.Draw();
    }
}
