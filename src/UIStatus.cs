/*
 * Pairs a UI state with optional slot select and build callbacks. Normal and Popup create
 * instances with neither callback set.
 */
using System;

public class UIStatus
{
    public UIState state;
    public Func<Slot, bool> selectSlotDlegate;
    public Action<Slot> buildSlotDlegate;

    public UIStatus(UIState state)
    {
        this.state = state;
    }

    public static UIStatus Normal()
    {
        return new UIStatus(UIState.Normal);
    }

    public static UIStatus Popup()
    {
        return new UIStatus(UIState.Popup);
    }
}
