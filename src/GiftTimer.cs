/*
 * Starts a countdown to the next gift when the object is enabled, reading the remaining time from
 * the login data. It reuses or adds a CountDown component. With time left it hands onTimerFinish
 * over as the finish action; otherwise it writes 00:00 to the object's UILabel.
 */
using UnityEngine;

public class GiftTimer : MonoBehaviour {
	internal System.Action onTimerFinish;
	public bool hideSeconds;

	#region Life cycle

	void OnEnable() {
        var countDown = GetComponent<CountDown>();
        if (countDown == null) countDown = gameObject.AddComponent<CountDown>();
        if (countDown != null) {
            float timeLeft = 0;
            if (Session.IntegrationService.LoginData.giftTimer != null) {
                timeLeft = Session.IntegrationService.LoginData.giftTimer.Left();
            }

            if (timeLeft > 0) {
                countDown.SetTimer(timeLeft, 0, hideSeconds);
                if (onTimerFinish != null) {
                    // onTimerFinish is read only here, at enable time, so it has to be set before
                    // the object is enabled to take effect.
                    countDown.action = onTimerFinish;
                } else {
                    Debug.Log("Timer finish!");
                }
            } else {
                Debug.LogWarning("Gift timer = 0");
                countDown.GetComponent<UILabel>().text = "00:00";
            }
        }
    }
	#endregion

}
