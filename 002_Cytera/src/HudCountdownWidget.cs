/*
 * Drives a text label from a countdown timer, refreshing the localized remaining-time string on
 * each tick.
 */
using UnityEngine;

public class HudCountdownWidget : CountdownTimerBehavior
{
    public UILabel CountdownLabel;

    public void SetTimer(long secondsRemaining)
    {
        // Under one second, the label is hidden and OnComplete fires immediately, and the timer is
        // still initialized afterwards.
        if(secondsRemaining < 1)
        {
            CountdownLabel.gameObject.SetActive(false);
            if(OnComplete != null) {
                OnComplete();
            }
        }
        Initialize(secondsRemaining, 1, OnUpdateTimer);
    }

    void OnUpdateTimer(float currentTime)
    {
        SetTimeLeftAmount();
    }

    void SetTimeLeftAmount()
    {
        CountdownLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("COUNTDOWN_TIME_REMAINING", "TimeString", _formattedTimeRemaining);
    }
}
