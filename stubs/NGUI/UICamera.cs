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
    /// then OnClick, sent to the object's components. An inactive object, or one whose collider is
    /// disabled, cannot be hit; false is returned and nothing is sent.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
        {
            return false;
        }

        currentCamera = mainCamera;
        if (currentCamera != null)
        {
            Vector3 viewport = currentCamera.WorldToViewportPoint(go.transform.position);
            lastTouchPosition = new Vector2(viewport.x * Screen.width, viewport.y * Screen.height);
        }
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
