using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The level's interaction: what the player is doing (uiStatus), the messages and goal on screen, the main camera (it follows
/// the local hero, or a target the scenario or a button gives it), the minimap and the spells cast from buttons.
/// </summary>
public class UI : MonoBehaviour
{
    public class Messages
    {
        internal readonly Dictionary<string, string> shown = new Dictionary<string, string>();

        /// <summary>
        /// A message with a key replaces the one shown under it; the same text again changes nothing.
        /// </summary>
        public void Add(string text, MessageKind kind, string key = "", float time = 2f)
        {
            string old;
            if (!string.IsNullOrEmpty(key) && shown.TryGetValue(key, out old) && old == text)
                return;
            Debug.Log("[" + kind + "] " + text);
            if (!string.IsNullOrEmpty(key))
                shown[key] = text;
        }

        public void Remove(string key)
        {
            shown.Remove(key);
        }
    }

    public static bool IsHiDef
    {
        get { return Screen.width >= 2048 || Screen.height >= 1536; }
    }

    public GameObject minimapPrefab;

    internal UIStatus uiStatus = UIStatus.Normal();
    internal readonly Messages messages = new Messages();
    internal bool AllowHeroMove = true;
    internal bool CinematicMode { get; private set; }
    internal float CameraScale { get; private set; }

    /// <summary>
    /// The in-game log: errors of the game, newest last, at most LogLines.
    /// </summary>
    internal static readonly List<string> log = new List<string>();
    const int LogLines = 50;

    readonly List<Spell> queuedSpells = new List<Spell>();
    Transform cameraTarget;
    float followStart;
    float followEnd;
    Monster followedHero;
    bool cameraLocked;

    public static void Log(string text)
    {
        log.Add(text);
        if (log.Count > LogLines)
            log.RemoveAt(0);
    }

    public void ManualAwake()
    {
        CameraScale = 1f;
    }

    /// <summary>
    /// The camera starts over the local player's start; from then on it follows the local hero.
    /// </summary>
    public void ManualStart()
    {
        uiStatus = UIStatus.Normal();
        MoveCameraTo(The.Players.Local.DefaultSpawn.transform);
    }

    public void ManualUpdate()
    {
        foreach (Spell spell in queuedSpells.ToArray())
        {
            if (spell == null || !spell.IsInQueue)
                queuedSpells.Remove(spell);
            else if (spell.CanCast() && spell.Cast(Target(spell)))
            {
                spell.IsInQueue = false;
                queuedSpells.Remove(spell);
            }
        }

        Transform target = null;
        if (cameraTarget != null && (cameraLocked || Time.time < followEnd))
            target = Time.time >= followStart ? cameraTarget : null;
        else if (Monster.IsAlive(followedHero))
            target = followedHero.transform;
        else if (The.Players != null && Monster.IsAlive(The.Players.Local.Hero))
            target = The.Players.Local.Hero.transform;
        if (target != null)
            MoveCameraTo(target);
    }

    static void MoveCameraTo(Transform target)
    {
        Transform camera = Camera.main.transform;
        camera.position = new Vector3(target.position.x, camera.position.y, camera.position.z);
    }

    /// <summary>
    /// The minimap: a marker for each switch of the lane, which turns it as the switch itself does.
    /// </summary>
    public void CreateMininamp()
    {
        GameObject minimap = NGUITools.AddChild(GuiBase.PanelTop, minimapPrefab);
        foreach (Switch sw in The.Graph.switches.Values.Where(s => s != null))
        {
            var marker = new GameObject("SwitchMarker");
            marker.transform.parent = minimap.transform;
            marker.transform.localPosition = new Vector3(sw.transform.position.x, 0, 0);
            marker.AddComponent<SwitchMinimapButtonHandler>().ParentSwitch = sw;
        }
    }

    /// <summary>
    /// Cinematic mode shows the letterbox bars (without animate, at once); leaving it removes them and ends a skip's fast
    /// time.
    /// </summary>
    public void SetCinematicMode(bool enable, bool animate = true)
    {
        CinematicMode = enable;
        Cinematic cinematic = The.gameLogic.gui.cinematic;
        if (enable)
        {
            cinematic.AddCinematicLines(!animate);
            return;
        }
        cinematic.RemoveCinematicLines(!animate);
        if (Time.timeScale > 0)
            The.gameLogic.GameTimeScale = Time.timeScale = 1;
    }

    public void SetGoal(string key, params object[] args)
    {
        SetGoalUntranslated(string.Format(Localization.Localize(key), args), false);
    }

    public void SetGoalUntranslated(string text, bool temporary)
    {
        messages.Add(text, MessageKind.Tool, "goal", temporary ? 5f : float.MaxValue);
    }

    public void ClearGoal()
    {
        messages.Remove("goal");
    }

    public void SetCameraScale(float scale)
    {
        CameraScale = scale;
    }

    /// <summary>
    /// After delay seconds the camera follows the target for time seconds, then goes back to the hero; a locked camera keeps
    /// its target until it is unlocked.
    /// </summary>
    public void CameraFollow(Transform target, float time = 1f, float delay = 0f)
    {
        if (cameraLocked)
            return;
        cameraTarget = target;
        followStart = Time.time + delay;
        followEnd = followStart + time;
    }

    public void CameraFollowHero(Monster hero)
    {
        followedHero = hero;
        cameraTarget = null;
    }

    public void LockCamera()
    {
        cameraLocked = true;
    }

    public void UnlockCamera()
    {
        cameraLocked = false;
    }

    /// <summary>
    /// A spell cast from its button: at once, at its caster's nearest visible enemy in range, when it may be; while it casts or
    /// cools down it is queued and cast as soon as it may be.
    /// </summary>
    public bool TryCastSpell(Spell spell)
    {
        if (spell.IsCasting() || spell.spellState == SpellState.Cooldown)
        {
            spell.IsInQueue = true;
            if (!queuedSpells.Contains(spell))
                queuedSpells.Add(spell);
            return true;
        }
        return spell.Cast(Target(spell));
    }

    public void CancelSpell(Spell spell)
    {
        spell.IsInQueue = false;
        queuedSpells.Remove(spell);
        if (spell.onCancel != null)
            spell.onCancel();
    }

    static Attackable Target(Spell spell)
    {
        return spell.caster != null && spell.caster.ai != null ? spell.caster.ai.SearchTarget(spell, true) : null;
    }

    public bool GuiElementIsBlocked(GameObject go)
    {
        return uiStatus.state == UIState.Popup || CinematicMode;
    }
}
