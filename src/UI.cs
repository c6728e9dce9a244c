using System;
using System.Collections.Generic;
using UnityEngine;

public class UI : MonoBehaviour
{
    public class Message
    {
        public string text;
        public MessageKind kind;
        public string key;
        public float endTime;
    }

    public class Messages
    {
        public readonly List<Message> list = new List<Message>();

        public void Add(string text, MessageKind kind, string key = "", float time = 2f)
        {
            if (!string.IsNullOrEmpty(key))
            {
                list.RemoveAll(m => m.key == key);
            }
            list.Add(new Message { text = text, kind = kind, key = key, endTime = Time.time + time });
            Debug.Log("[" + kind + "] " + text);
        }

        public void Update()
        {
            list.RemoveAll(m => m.endTime <= Time.time);
        }
    }

    public static bool IsHiDef
    {
        get { return Screen.width >= 2048 || Screen.height >= 1536; }
    }

    private static readonly List<string> log = new List<string>();

    internal UIStatus uiStatus = UIStatus.Normal();
    internal readonly Messages messages = new Messages();
    internal bool AllowHeroMove = true;
    internal string Goal = string.Empty;
    internal bool CinematicMode { get; private set; }
    internal float CameraScale { get; private set; }

    public static void Log(string text)
    {
        log.Add(text);
        if (log.Count > 100)
        {
            log.RemoveAt(0);
        }
    }

    public void ManualAwake()
    {
        CameraScale = 1f;
        uiStatus = UIStatus.Normal();
    }

    public void ManualStart()
    {
        throw new NotImplementedException();
    }

    public void ManualUpdate()
    {
        messages.Update();
    }

    public void CreateMininamp()
    {
        throw new NotImplementedException();
    }

    public void SetCinematicMode(bool enable, bool animate = true)
    {
        CinematicMode = enable;
    }

    public void SetGoal(string key, params object[] args)
    {
        SetGoalUntranslated(string.Format(Localization.Localize(key), args), false);
    }

    public void SetGoalUntranslated(string text, bool temporary)
    {
        Goal = text;
        messages.Add(text, MessageKind.Tool, "goal", temporary ? 5f : float.MaxValue);
    }

    public void ClearGoal()
    {
        Goal = string.Empty;
        messages.list.RemoveAll(m => m.key == "goal");
    }

    public void SetCameraScale(float scale)
    {
        CameraScale = scale;
    }

    public void CameraFollow(Transform target, float time = 1f, float delay = 0f)
    {
        throw new NotImplementedException();
    }

    public void CameraFollowHero(Monster hero)
    {
        throw new NotImplementedException();
    }

    public void LockCamera()
    {
        throw new NotImplementedException();
    }

    public void UnlockCamera()
    {
        throw new NotImplementedException();
    }

    public bool TryCastSpell(Spell spell)
    {
        throw new NotImplementedException();
    }

    public void CancelSpell(Spell spell)
    {
        throw new NotImplementedException();
    }

    public bool GuiElementIsBlocked(GameObject go)
    {
        return uiStatus.state == UIState.Popup || CinematicMode;
    }
}
