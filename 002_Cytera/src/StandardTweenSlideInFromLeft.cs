using UnityEngine;

/// <summary>
/// Slides the object in from distance to the left to where it is.
/// </summary>
public class StandardTweenSlideInFromLeft : AbstractStandardTween
{
    public float distance = 1000f;

    private Vector3 _end;

    protected override void Begin()
    {
        _end = transform.localPosition;
    }

    protected override void Apply(float progress)
    {
        transform.localPosition = _end + Vector3.left * (distance * (1f - progress));
    }
}
