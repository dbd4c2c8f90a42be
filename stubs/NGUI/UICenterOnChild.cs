// Stand-in for the UI kit's UICenterOnChild: springs the scroll panel so that a child (by default the one nearest its centre) sits in the middle.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    /// <summary>
    /// Called when a spring towards a child starts, and when it has arrived.
    /// </summary>
    public SpringPanel.OnFinished onStartSpring;
    public SpringPanel.OnFinished onFinished;

    private GameObject _centeredObject;

    /// <summary>
    /// The child centred last.
    /// </summary>
    public GameObject centeredObject
    {
        get { return _centeredObject; }
    }

    /// <summary>
    /// Centres the active child nearest the panel's view centre. With no panel above, or no active
    /// child, nothing moves.
    /// </summary>
    public void Recenter()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null)
        {
            return;
        }
        Vector3 viewCentre = ViewCentre(panel);
        Transform closest = null;
        float min = float.MaxValue;
        foreach (Transform child in NGUITools.ActiveChildren(transform))
        {
            Vector3 d = child.position - viewCentre;
            float distance = d.x * d.x + d.y * d.y + d.z * d.z;
            if (distance < min)
            {
                min = distance;
                closest = child;
            }
        }
        if (closest != null)
        {
            CenterOn(closest);
        }
    }

    /// <summary>
    /// Springs the panel until target sits in the middle of its view.
    /// </summary>
    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null)
        {
            return;
        }
        Transform panelTrans = panel.transform;
        Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(ViewCentre(panel));
        offset.z = 0f;
        _centeredObject = target.gameObject;
        if (onStartSpring != null)
        {
            onStartSpring();
        }
        SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
    }

    private static Vector3 ViewCentre(UIPanel panel)
    {
        return panel.transform.TransformPoint(new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0f));
    }
}
