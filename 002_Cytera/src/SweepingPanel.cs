using UnityEngine;

/// <summary>
/// Runs a highlight sweep across a panel: the sweep tween is replayed from its start each time.
/// </summary>
public class SweepingPanel : MonoBehaviour
{
    public UITweener _SweepTween;

    public void SweepPanel()
    {
        _SweepTween.ResetToBeginning();
        _SweepTween.PlayForward();
    }
}
