using System.Collections;
using UnityEngine;

/// <summary>
/// Counts outstanding loads down to zero. Await yields each frame until the count reaches zero,
/// the latch is cancelled or the timeout passes.
/// </summary>
public class CountDownLatch
{
    private int _count;
    private bool _cancelled;
    private bool _timedOut;

    public CountDownLatch(int count)
    {
        _count = count;
    }

    public int Count
    {
        get { return _count; }
    }

    public bool Cancelled
    {
        get { return _cancelled; }
    }

    public bool TimedOut
    {
        get { return _timedOut; }
    }

    public void CountDown()
    {
        if (_count > 0)
        {
            _count--;
        }
    }

    public void Cancel()
    {
        _cancelled = true;
    }

    public IEnumerator Await(float timeoutSecs)
    {
        float endTime = Time.time + timeoutSecs;
        while (_count > 0 && !_cancelled)
        {
            if (Time.time > endTime)
            {
                _timedOut = true;
                yield break;
            }
            yield return null;
        }
    }
}
