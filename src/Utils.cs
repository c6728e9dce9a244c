/*
 * Static helpers for keyboard input, localisation, NGUI button state and sizing, and small string
 * and number conversions.
 */
using System;
using System.Text;
using UnityEngine;

public static class Utils
{
    public enum NguiButtonState
    {
        Normal,
        Hover,
        Press
    }

    public static bool AllowResourceLoad()
    {
        return true;
    }

    public static void AppendFormatLine(StringBuilder sb, string key, params object[] args)
    {
        // The localised text for key is used as the format string, so its placeholders must match
        // args.
        sb.AppendLine(string.Format(Localization.Localize(key), args));
    }

    public static bool Back()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public static string GetDeviceType(bool detailed)
    {
        string device = Application.platform.ToString();
        if (detailed)
        {
            device += " " + SystemInfo.operatingSystem;
        }
        return device;
    }

    public static bool GetKeyDown(KeyCode key, bool ctrl = false, bool alt = false, bool shift = false)
    {
        if (!Input.GetKeyDown(key))
        {
            return false;
        }
        bool ctrlHeld = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        bool altHeld = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
        bool shiftHeld = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        // The modifiers must match exactly. GetKeyDown(KeyCode.S, ctrl: true) is false if Shift is
        // also held, and a plain GetKeyDown(KeyCode.S) is false while Ctrl is held.
        return ctrl == ctrlHeld && alt == altHeld && shift == shiftHeld;
    }

    public static string GetSpriteName(Enum kind, string size)
    {
        // For example, an enum value Foo with size icon90 gives Foo-icon90.
        return kind + "-" + size;
    }

    public static int CeilToInt(this float value)
    {
        return Mathf.CeilToInt(value);
    }

    public static void Localize(UILabel label, string key)
    {
        if (label != null)
        {
            label.text = Localization.Localize(key);
        }
    }

    public static string Multiply(this string text, int count)
    {
        var sb = new StringBuilder();
        // A count of zero or less gives an empty string.
        for (int i = 0; i < count; i++)
        {
            sb.Append(text);
        }
        return sb.ToString();
    }

    public static void SetButtonSize(UISprite background, UILabel label, int paddingX, int paddingY)
    {
        Vector3 labelScale = label.transform.localScale;
        Vector2 size = label.relativeSize;
        // Sizes the background to the label's scaled size plus the padding on both sides. A 100x20
        // label at scale 1 with padding 10 and 5 gives 120x30.
        background.transform.localScale = new Vector3(size.x * labelScale.x + paddingX * 2, size.y * labelScale.y + paddingY * 2, 1);
    }

    public static void SetEnabled(Transform transform, bool enabled)
    {
        foreach (UIButton button in transform.GetComponents<UIButton>())
        {
            button.isEnabled = enabled;
        }
        if (transform.collider != null)
        {
            transform.collider.enabled = enabled;
        }
    }

    public static void SetState(Transform transform, NguiButtonState state)
    {
        // Press implies hover, so Press sends OnHover true and then OnPress true, while Normal
        // sends false for both. Objects with no handler are passed over.
        transform.SendMessage("OnHover", state == NguiButtonState.Hover || state == NguiButtonState.Press, SendMessageOptions.DontRequireReceiver);
        transform.SendMessage("OnPress", state == NguiButtonState.Press, SendMessageOptions.DontRequireReceiver);
    }

    public static long ToMb(long bytes)
    {
        // Integer division rounds down, so 3,000,000 bytes gives 2.
        return bytes / (1024 * 1024);
    }

    public static void ToggleScreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }
}
