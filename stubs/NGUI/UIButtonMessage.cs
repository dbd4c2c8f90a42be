// Stand-in for the UI kit's UIButtonMessage: on click, sends functionName (with the clicked object) to target, or to its own object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            GameObject receiver = target != null ? target : gameObject;
            receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
