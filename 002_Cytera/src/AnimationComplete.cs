using UnityEngine;

/// <summary>
/// Added next to an Animation that has just been started; calls back once when that animation stops
/// playing, then removes itself.
/// </summary>
public class AnimationComplete : MonoBehaviour
{
    private AnimationCompleteCallback _callback;

    public void SetCallback(AnimationCompleteCallback callback)
    {
        _callback = callback;
    }

    private void Update()
    {
        if (_callback != null && !GetComponent<Animation>().isPlaying)
        {
            // Cleared before the call, so a callback that starts another animation is not called
            // again.
            AnimationCompleteCallback callback = _callback;
            _callback = null;
            Destroy(this);
            callback();
        }
    }
}
