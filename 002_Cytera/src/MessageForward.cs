using UnityEngine;

/// <summary>
/// Receives an animation event on the animated object and sends its message on to the target.
/// </summary>
public class MessageForward : MonoBehaviour
{
    private const string BASE_MESSAGE = "ForwardMessage";

    public string _Message;
    public GameObject _Target;

    /// <summary>
    /// The method an animation event calls on this component.
    /// </summary>
    public string GetBaseMessage()
    {
        return BASE_MESSAGE;
    }

    private void ForwardMessage()
    {
        if (_Target != null)
        {
            _Target.SendMessage(_Message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
