/*
 * Drives a countdown label from server time on top of CountdownTimerBehavior. SetTimer turns an
 * absolute end time in server seconds into a remaining duration. It then starts the inherited
 * timer with OnUpdateTimer as the callback, which copies the inherited formatted remaining time
 * into the amount label. SetComingSoon shows either the countdown labels or the coming-soon label.
 */
using UnityEngine;
using Cytera.MobileNetwork;


public class CountdownTimerSource : CountdownTimerBehavior
{

    //------------------------
    private TimeScale _TimeScale;
    private long _InitTimeToGo;

    //---------------------
    //Public Vars
    //---------------------
    public UILabel _TimeLeftAmount;
    public UILabel _TimeLeftLabel, _TimeComingSoon;

    //------------------

    public void SetComingSoon(bool state)
    {
        _TimeLeftLabel.gameObject.SetActive(!state);
        _TimeLeftAmount.gameObject.SetActive(!state);
        _TimeComingSoon.gameObject.SetActive(state);
    }

    public void SetTimer(long to)
    {
        // An end time already past fires OnComplete, when set, at once.
        if(NetworkUtils.Instance.ServerTimeSeconds > to && OnComplete != null)
        {
            OnComplete();
        }
        // Remaining time is the end time minus the current server seconds. An end of 1000 at
        // server time 940 gives 60; an end time already past gives a negative value.
        Initialize(to - NetworkUtils.Instance.ServerTimeSeconds, 1f, OnUpdateTimer);

    }

    #region TIMER_UPDATE_METHODS

    //--------------------
    
    private void OnUpdateTimer(float currentTime)
    {
        // The currentTime argument is not used; the text comes from _formattedTimeRemaining.
        SetTimeLeftAmount();
    }

    private void SetTimeLeftAmount()
    {
        _TimeLeftAmount.text = _formattedTimeRemaining;
    }
    
    #endregion
}
