using UnityEngine;

/// <summary>
/// Slides the object from where it is out to the left by distance.
/// </summary>
public class StandardTweenSlideOutToLeft : AbstractStandardTween
{
    public float distance = 1000f;

    private Vector3 _start;

    protected override void Begin()
    {
        _start = transform.localPosition;
    }

    protected override void Apply(float progress)
    {
        transform.localPosition = _start + Vector3.left * (distance * progress);
    }
}
