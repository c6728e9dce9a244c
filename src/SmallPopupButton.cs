/*
 * Describes a popup button by its text, colour style and click action, and applies that style to a
 * button's label and background.
 */
using System;
using UnityEngine;

public class SmallPopupButton
{
    public enum ButtonType
    {
        Green,
        Red,
        Blue,
        Removed
    }

    public readonly string text;
    public readonly ButtonType type;
    /// <summary>
    /// The action may be null; the small popup then only closes on click.
    /// </summary>
    public readonly Action action;

    public SmallPopupButton(string text, ButtonType type, Action action)
    {
        this.text = text;
        this.type = type;
        this.action = action;
    }

    public static void SetButtonColor(ButtonType type, UILabel label, UISprite background, Transform button)
    {
        // Removed hides the button; the switch has no case for it, so its sprite and label colour
        // stay as they were.
        NGUITools.SetActive(button.gameObject, type != ButtonType.Removed);
        switch (type)
        {
            case ButtonType.Green:
                background.spriteName = "button-green";
                // Each label gets a pale tint of its background colour.
                label.color = new Color(0.85f, 1f, 0.85f);
                break;
            case ButtonType.Red:
                background.spriteName = "button-red";
                label.color = new Color(1f, 0.85f, 0.85f);
                break;
            case ButtonType.Blue:
                background.spriteName = "button-blue";
                label.color = new Color(0.85f, 0.9f, 1f);
                break;
        }
    }
}
