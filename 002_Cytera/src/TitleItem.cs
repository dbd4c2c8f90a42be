/*
 * A single title that glides toward a target local position; SetPosition snaps it and resets the
 * target, while MoveTitle only accumulates offsets onto the target.
 */
using UnityEngine;

public class TitleItem : MonoBehaviour
{
    public UILabel Label;
    public Transform Background;
    public TweenAlpha ItemAlphaTween;
    public TweenAlpha LabelAlphaTween;
    public TweenColor LabelColorTween;

    public Vector3 mTargetPosition { get; private set; }

    public void SetPosition(Vector3 localPosition)
    {
        transform.localPosition = localPosition;
        mTargetPosition = transform.localPosition;
    }

    public void MoveTitle(Vector3 position)
    {
        mTargetPosition = mTargetPosition + position;
    }

    void Update()
    {
        if ((transform.localPosition - mTargetPosition).magnitude != 0)
        {
            // Moves at 200 units per unscaled second; using unscaled delta time ignores slow motion
            // and pauses.
            Vector3 moveVector = (mTargetPosition - transform.localPosition).normalized * Time.unscaledDeltaTime * 200f;

            // A negative dot product means this step would pass the target, so the item snaps onto
            // it instead of overshooting; e.g. 1 unit away with a 3.3 unit step gives 1 * (-2.3) <
            // 0.
            if (Vector3.Dot(mTargetPosition - transform.localPosition, mTargetPosition - transform.localPosition - moveVector) < 0)
            {
                transform.localPosition = mTargetPosition;
            }
            else
            {
                transform.localPosition += moveVector;
            }

        }
    }
}
