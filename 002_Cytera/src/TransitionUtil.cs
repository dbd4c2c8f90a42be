using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Screen wipes between level views. A transition covers the screen over the given time and ends
/// there; the cover stays until WipeHandler.start is raised (FinishTransitionWipe, TurnOnCamera),
/// and then uncovers over the same time.
/// </summary>
public static class TransitionUtil
{
    /// <summary>
    /// Level scripts name the style by these names ("style" arg of StartTransitionWipe).
    /// </summary>
    public enum WipeStyle
    {
        Fade,
        Horizontal,
        Vertical,
        Radial,
        Diagonal
    }

    public static IEnumerator DoRandomTransition(float time)
    {
        Array styles = Enum.GetValues(typeof(WipeStyle));
        return DoTransition((WipeStyle)styles.GetValue(GameConstants.RANDOM.Next(styles.Length)), time);
    }

    public static IEnumerator DoTransition(WipeStyle style, float time)
    {
        // A raise left over from an earlier wipe must not uncover this one at once.
        WipeHandler.start = false;

        WipeHandler wipe = new GameObject("TransitionWipe_" + style).AddComponent<WipeHandler>();
        wipe.duration = time;

        // Ends once the screen is covered, or early when the uncover is already asked for.
        while (wipe != null && wipe.coverage < 1f && !WipeHandler.start)
        {
            yield return null;
        }
    }
}
