// Stand-in for the UI kit's SpringPanel: eases a panel to a target position over frames, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    private UIPanel _panel;

    void Awake()
    {
        _panel = GetComponent<UIPanel>();
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        float step = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 after = before + (target - before) * step;
        Vector3 left = target - after;
        bool done = left.x * left.x + left.y * left.y < 0.01f;
        if (done)
        {
            after = target;
        }
        transform.localPosition = after;
        if (_panel != null)
        {
            Vector3 moved = after - before;
            _panel.clipOffset -= new Vector2(moved.x, moved.y);
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }

    /// <summary>
    /// Starts (or retargets) the object's spring towards a local position.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
