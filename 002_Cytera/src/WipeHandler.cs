using UnityEngine;

/// <summary>
/// Runs one screen wipe made by TransitionUtil: coverage goes from 0 to 1 over duration, holds, and
/// once start is raised goes back to 0 over the same time, after which the wipe is destroyed.
/// </summary>
public class WipeHandler : MonoBehaviour
{
    /// <summary>
    /// Raised when the covered screen may be shown again; the wipe clears it when it is done.
    /// </summary>
    public static bool start;

    public float duration;
    public float coverage;

    private void Update()
    {
        // A zero duration covers and uncovers within one frame.
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        if (!start)
        {
            coverage = Mathf.Min(1f, coverage + step);
            return;
        }

        coverage = Mathf.Max(0f, coverage - step);
        if (coverage <= 0f)
        {
            start = false;
            Destroy(gameObject);
        }
    }
}
