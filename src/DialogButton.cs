/*
 * Bit flags naming dialog buttons, so one value can hold several buttons.
 */
using System;

[Flags]
public enum DialogButton
{
    None = 0,
    Yes  = 1 << 0,
    No   = 1 << 1,
    Next = 1 << 2,
    Close= 1 << 3,
};
