// Stand-in for the UI kit's UITweener: runs a 0..1 factor over duration seconds of engine time, forward or back, then fires onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseOut,
    }

    public Method method = Method.Linear;
    public float duration = 1f;
    public float delay;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool _begun;
    private float _startTime;
    private float _factor;
    private float _direction = 1f;

    void Update()
    {
        if (!_begun)
        {
            _begun = true;
            _startTime = Time.time + delay;
        }
        if (Time.time < _startTime)
        {
            return;
        }

        _factor += (duration > 0f ? _direction / duration : _direction * 1000f) * Time.deltaTime;
        if (_factor > 1f || _factor < 0f)
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(_factor, false);
        }
    }

    /// <summary>
    /// Applies the tween at a factor, shaped by method.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float value = Mathf.Clamp01(factor);
        if (method == Method.EaseOut)
        {
            value = (float)System.Math.Sin(0.5 * System.Math.PI * value);
        }
        OnUpdate(value, isFinished);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Runs the tween on from where it is, towards to (forward) or towards from.
    /// </summary>
    public void Play(bool forward = true)
    {
        _direction = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>
    /// Back to the start of the current direction (from when forward, to when reversed), waiting
    /// for the delay again.
    /// </summary>
    public void ResetToBeginning()
    {
        _begun = false;
        _factor = _direction < 0f ? 1f : 0f;
        Sample(_factor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// The object's tween of that type (added if missing), restarted forward over duration.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp._begun = false;
        comp._factor = 0f;
        comp._direction = 1f;
        comp.duration = duration;
        comp.enabled = true;
        return comp;
    }
}
