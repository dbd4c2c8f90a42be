using System;
using UnityEngine;

/// <summary>
/// Counts a time down over the frames: every interval it refreshes _formattedTimeRemaining and calls
/// the update callback with the seconds left; on reaching zero it calls OnComplete once.
/// </summary>
public class CountdownTimerBehavior : MonoBehaviour
{
    public OnCompleteDelegate OnComplete;

    protected string _formattedTimeRemaining;

    private float _timeRemaining;
    private float _interval;
    private float _sinceUpdate;
    private Action<float> _onUpdate;
    private bool _running;

    /// <summary>
    /// A time already at or below zero starts no countdown; the caller handles that case itself.
    /// </summary>
    public void Initialize(float secondsRemaining, float interval, Action<float> onUpdate)
    {
        _timeRemaining = secondsRemaining;
        _interval = interval;
        _onUpdate = onUpdate;
        _sinceUpdate = 0f;
        _running = secondsRemaining > 0f;
        FormatTimeRemaining();
    }

    private void Update()
    {
        if (!_running)
        {
            return;
        }

        _timeRemaining -= Time.deltaTime;
        _sinceUpdate += Time.deltaTime;
        if (_timeRemaining <= 0f)
        {
            _running = false;
            _timeRemaining = 0f;
        }

        if (_sinceUpdate >= _interval || !_running)
        {
            _sinceUpdate = 0f;
            FormatTimeRemaining();
            if (_onUpdate != null)
            {
                _onUpdate(_timeRemaining);
            }
        }

        if (!_running && OnComplete != null)
        {
            OnComplete();
        }
    }

    /// <summary>
    /// Whole seconds, rounded up: 3725.2 seconds reads "1:02:06", 65 seconds "01:05".
    /// </summary>
    private void FormatTimeRemaining()
    {
        int total = Mathf.CeilToInt(Mathf.Max(0f, _timeRemaining));
        int hours = total / 3600;
        int minutes = (total / 60) % 60;
        int seconds = total % 60;
        _formattedTimeRemaining = hours > 0 ? string.Format("{0}:{1:D2}:{2:D2}", hours, minutes, seconds) : string.Format("{0:D2}:{1:D2}", minutes, seconds);
    }
}
