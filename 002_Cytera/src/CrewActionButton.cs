using UnityEngine;

/// <summary>
/// A command button of the crew frame: a click sends a CrewActionButtonEvent naming this button.
/// </summary>
public class CrewActionButton : MonoBehaviour
{
    private void OnClick()
    {
        GameManager.EventManager.QueueEvent(new CrewActionButtonEvent(this));
    }
}
