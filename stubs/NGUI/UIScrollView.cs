// Stand-in for the UI kit's UIScrollView: scrolls its panel by moving it while shifting the clip region back, so the view stays put.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public Vector3 currentMomentum = Vector3.zero;

    private UIPanel _panel;
    private Vector3 _startPosition;

    void Awake()
    {
        _panel = GetComponent<UIPanel>();
        _startPosition = transform.localPosition;
    }

    /// <summary>
    /// Moves the content by a world-space offset.
    /// </summary>
    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 relative = transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero);
        transform.localPosition += relative;
        if (_panel != null)
        {
            _panel.clipOffset -= new Vector2(relative.x, relative.y);
        }
    }

    /// <summary>
    /// Back to the start of the content, with no momentum left.
    /// </summary>
    public void ResetPosition()
    {
        currentMomentum = Vector3.zero;
        transform.localPosition = _startPosition;
        if (_panel != null)
        {
            _panel.clipOffset = Vector2.zero;
        }
    }
}
