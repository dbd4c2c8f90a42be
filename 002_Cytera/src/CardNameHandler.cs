/*
 * Sets a UIPanel's alpha each frame from its card's horizontal position in a scroll view, or holds
 * it at 1 when ActiveOnEveryCell is false. If no ScrollView is assigned, Start uses the nearest
 * ancestor that has a UIScrollView.
 */
using UnityEngine;

public class CardNameHandler : MonoBehaviour
{
    public float Offset = 90f;
    public Transform ScrollView;
    public Transform CardRoot;
    public bool ActiveOnEveryCell;
    private UIPanel panel;

    /// <summary>
    /// Adds the x positions of the card, the scroll view and the scroll view's first child,
    /// truncates the sum to int, takes it modulo 870 and adds 435. The result becomes a clamped
    /// fade plus 0.05. For example, a sum of 0 gives 435/218.5 ≈ 1.99, so the clamp yields 0 and
    /// alpha is 0.05. A sum of -435 gives 0, so alpha is 1.05.
    /// </summary>
    private float GetValue()
    {
        if (this.ActiveOnEveryCell)
        {
            return (0.05f + Mathf.Clamp01(1.625f - (Mathf.Abs((float) ((((int) ((this.CardRoot.localPosition.x + this.ScrollView.transform.localPosition.x) + this.ScrollView.GetChild(0).localPosition.x)) % 870) + 435)) / 218.5f)));
        }
        return 1f;
    }

    private Transform GetParentScrollView(Transform child)
    {
        Transform parent = child.parent;
        if (parent == null)
        {
            return null;
        }
        if (parent.GetComponent<UIScrollView>() != null)
        {
            return parent;
        }
        return this.GetParentScrollView(parent);
    }

    private void Start()
    {
        this.panel = base.GetComponent<UIPanel>();
        if (this.ScrollView == null)
        {
            this.ScrollView = this.GetParentScrollView(base.transform);
        }
    }

    private void Update()
    {
        if ((this.ScrollView != null) && (this.panel != null))
        {
            this.panel.alpha = this.GetValue();
        }
    }
}
