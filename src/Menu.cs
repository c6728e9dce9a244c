/*
 * Wraps a vertical GUILayout group headed by a localized caption; each Begin needs a matching End.
 */
using System;
using UnityEngine;

public static class Menu
{
    public static void Begin(string caption, int lines, int width, int offset, Action close)
    {
        GUILayout.BeginVertical();
        GUILayout.Label(Localization.Localize(caption));
    }

    public static void End()
    {
        GUILayout.EndVertical();
    }
}
