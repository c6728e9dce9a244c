/*
 * Static registry of open dialogs and skipped dialog sessions. MakeSimple shows a config unless
 * its session was skipped, and records that session as current. SkipCurrentSession marks the
 * current session skipped and closes its dialogs. The component's OnDestroy resets all of this
 * static state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialogs : MonoBehaviour
{
    static readonly List<SimpleDialog> open = new List<SimpleDialog>();
    static readonly HashSet<string> skippedSessions = new HashSet<string>();
    static string currentSession;

    public static SimpleDialog MakeSimple(DialogConfig config, bool cinematic = false)
    {
        if (config.session != null && skippedSessions.Contains(config.session))
            return null;
        currentSession = config.session;
        GameObject go;
        // The shared cinematic panel is reused only when both flags are set and the UI is in
        // cinematic mode; any failed check creates a fresh GameObject.
        if (cinematic && config.cinematic && The.ui != null && The.ui.CinematicMode && The.gameLogic.gui.cinematic != null)
            go = The.gameLogic.gui.cinematic.GetDialogPanel().gameObject;
        else
            go = new GameObject("Dialog " + config.text);
        var dialog = go.GetComponent<SimpleDialog>() ?? go.AddComponent<SimpleDialog>();
        dialog.Show(config);
        open.Add(dialog);
        return dialog;
    }

    public static bool HasOpenDialogs()
    {
        open.RemoveAll(d => d == null || d.Closed);
        return open.Count > 0;
    }

    public static bool IsSkipped(string session)
    {
        return session != null && skippedSessions.Contains(session);
    }

    public static void SkipCurrentSession()
    {
        if (currentSession != null)
            skippedSessions.Add(currentSession);
        // Iterates a copy so the open list can change while dialogs close. With no current
        // session, every open dialog is closed.
        foreach (var dialog in open.ToArray())
            if (dialog != null && (currentSession == null || dialog.config.session == currentSession))
                dialog.Close();
    }

    internal static void Closed(SimpleDialog dialog)
    {
        open.Remove(dialog);
    }

    void OnDestroy()
    {
        open.Clear();
        skippedSessions.Clear();
        currentSession = null;
    }
}
