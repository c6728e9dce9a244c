/*
 * Drives a UILabel countdown that can repeat. SetTimer starts a RealTimer, and Update refreshes
 * the text every frame. When the timer ends, Update either restarts it with the repeat period or
 * stops, then invokes action.
 */
using System;
using UnityEngine;

public class CountDown : MonoBehaviour
{
    internal Action action;
    internal RealTimer myTimer;
    private float period;
    private bool hideSeconds;
    private UILabel label;

    public void SetTimer(float secondsLeft, float repeatPeriod, bool hideSeconds = false)
    {
        myTimer = new RealTimer(secondsLeft);
        period = repeatPeriod;
        this.hideSeconds = hideSeconds;
        UpdateLabel();
    }

    void Update()
    {
        if (myTimer == null)
        {
            return;
        }
        UpdateLabel();
        if (myTimer.IsEnded())
        {
            // The timer is replaced before action runs, so an action that calls SetTimer keeps its
            // new timer.
            myTimer = period > 0 ? new RealTimer(period) : null;
            if (action != null)
            {
                action();
            }
        }
    }

    private void UpdateLabel()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
        int left = Mathf.CeilToInt(myTimer.Left());
        // For 3725 seconds, hideSeconds shows "01:02" and the default shows "1:02:05"; 125 seconds
        // shows "02:05".
        if (hideSeconds)
        {
            label.text = string.Format("{0:00}:{1:00}", left / 3600, left / 60 % 60);
        }
        else if (left >= 3600)
        {
            label.text = string.Format("{0}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
        }
        else
        {
            label.text = string.Format("{0:00}:{1:00}", left / 60, left % 60);
        }
    }
}
