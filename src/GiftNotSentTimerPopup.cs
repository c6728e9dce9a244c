/*
 * Popup that closes itself when its gift countdown timer finishes.
 */
using UnityEngine;

public class GiftNotSentTimerPopup : IngamePopup {
	public GiftTimer timer;

    protected override void ManualStart()
    {
        timer.onTimerFinish = Close;
    }
}
