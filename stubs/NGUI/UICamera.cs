// Stand-in for the UI kit's UICamera: the UI cameras, the last touch's state, and the click delivery that the start drives.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static List<UICamera> _list = new List<UICamera>();

    /// <summary>
    /// The camera of the touch being delivered, and where it touched (screen pixels).
    /// </summary>
    public static Camera currentCamera;
    public static Vector2 lastTouchPosition;

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    /// <summary>
    /// The camera of the first enabled UI camera.
    /// </summary>
    public static Camera mainCamera
    {
        get { return _list.Count > 0 ? _list[0].cachedCamera : null; }
    }

    void OnEnable()
    {
        _list.Add(this);
    }

    void OnDisable()
    {
        _list.Remove(this);
    }

    /// <summary>
    /// A tap on the object, as a touch on its collider delivers it: OnPress(true), OnPress(false),
    /// then OnClick, sent to the object's components. The touch is at the world point given, else at
    /// the object's position. An inactive object, or one whose collider is disabled, cannot be hit;
    /// false is returned and nothing is sent.
    /// </summary>
    public static bool Click(GameObject go, Vector3? at = null)
    {
        return Hold(go, () => { }, at);
    }

    /// <summary>
    /// A touch held on the object while the given frames run, then let go: OnPress(true), the frames, OnPress(false) and
    /// OnClick, as Click sends them. False, and nothing sent, when it can't be hit.
    /// </summary>
    public static bool Hold(GameObject go, System.Action whileHeld, Vector3? at = null)
    {
        if (!CanHit(go))
        {
            return false;
        }

        currentCamera = mainCamera;
        if (currentCamera != null)
        {
            Vector3 viewport = currentCamera.WorldToViewportPoint(at ?? go.transform.position);
            lastTouchPosition = new Vector2(viewport.x * Screen.width, viewport.y * Screen.height);
        }
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        whileHeld();
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    /// <summary>
    /// A touch that presses the first object, drags to the second and lets go there, as a touch delivers it:
    /// OnPress(true), OnDragStart, OnDrag(delta), OnDragOut to the first; OnDragOver and OnDrop, with the dragged
    /// object, to the second; then OnDragEnd and OnPress(false) to the first. No click follows a drag. False, and
    /// nothing sent, when either can't be hit.
    /// </summary>
    public static bool Drag(GameObject from, GameObject to)
    {
        if (!CanHit(from) || !CanHit(to))
        {
            return false;
        }
        currentCamera = mainCamera;
        Vector3 delta = to.transform.position - from.transform.position;
        from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        from.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
        from.SendMessage("OnDrag", new Vector2(delta.x, delta.y), SendMessageOptions.DontRequireReceiver);
        from.SendMessage("OnDragOut", from, SendMessageOptions.DontRequireReceiver);
        to.SendMessage("OnDragOver", from, SendMessageOptions.DontRequireReceiver);
        to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
        from.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
        from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    private static bool CanHit(GameObject go)
    {
        Collider collider = go != null ? go.GetComponent<Collider>() : null;
        return go != null && go.activeInHierarchy && (collider == null || collider.enabled);
    }
}
