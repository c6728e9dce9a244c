using System;
using UnityEngine;

public class UI : MonoBehaviour
{
    public class Messages
    {
        public void Add(string text, MessageKind kind, string key = "", float time = 2f)
        {
            Debug.Log("[" + kind + "] " + text);
        }
    }

    public static bool IsHiDef
    {
        get { return Screen.width >= 2048 || Screen.height >= 1536; }
    }

    internal UIStatus uiStatus = UIStatus.Normal();
    internal readonly Messages messages = new Messages();
    internal bool AllowHeroMove = true;
    internal bool CinematicMode { get; private set; }
    internal float CameraScale { get; private set; }

    public static void Log(string text)
    {
    }

    public void ManualAwake()
    {
        CameraScale = 1f;
    }

    public void ManualStart()
    {
        throw new NotImplementedException();
    }

    public void ManualUpdate()
    {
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
        messages.Add(text, MessageKind.Tool, "goal", temporary ? 5f : float.MaxValue);
    }

    public void ClearGoal()
    {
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
