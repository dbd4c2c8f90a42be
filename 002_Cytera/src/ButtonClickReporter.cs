using UnityEngine;

/// <summary>
/// On a HUD button: reports its clicks as ButtonClickedEvents with the button object's name, for the
/// HUD panel that handles them.
/// </summary>
public class ButtonClickReporter : MonoBehaviour
{
    public AnimatableUIPanel panelId;

    private void OnClick()
    {
        if (enabled)
        {
            GameManager.EventManager.QueueEvent(new ButtonClickedEvent(panelId, gameObject.name));
        }
    }
}
