// Stands in for cInput's cGUI: the key-binding screen, drawn with IMGUI while shown; a clicked action takes the next key pressed.
using System;
using UnityEngine;

public class cGUI
{
    public static GUISkin cSkin;

    static bool mShowing;
    static cInput.Binding mWaiting;

    public static bool showingInputGUI
    {
        get { return mShowing; }
    }

    public static void ToggleGUI()
    {
        mShowing = !mShowing;
        mWaiting = null;
        cInput.Init();
    }

    internal static void Poll()
    {
        if (!mShowing || mWaiting == null)
            return;
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            if (key != KeyCode.None && !cInput.IsModifier(key) && Input.GetKeyDown(key))
            {
                // Only the primary input is rebound in this stub, whereas cInput's menu lets
                // either the primary or the secondary input of an action be changed.
                mWaiting.keys[0] = key;
                mWaiting.modifiers[0] = KeyCode.None;
                mWaiting = null;
                return;
            }
    }

    internal static void Draw()
    {
        if (!mShowing)
            return;
        if (cSkin != null)
            GUI.skin = cSkin;
        GUILayout.BeginVertical();
        foreach (cInput.Binding b in cInput.bindings)
        {
            string keys = b == mWaiting ? "..." : b.keys[0] + " / " + (b.modifiers[1] != KeyCode.None ? b.modifiers[1] + "+" : "") + b.keys[1];
            if (GUILayout.Button(b.action + ": " + keys))
                mWaiting = b;
        }
        if (GUILayout.Button("Close"))
            ToggleGUI();
        GUILayout.EndVertical();
    }
}
