/*
 * Holds references to a notification label and container, with no behaviour.
 */
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    public NotificationController()
    {
    }

    public UILabel label;
    public GameObject NotificationContainer;
}
