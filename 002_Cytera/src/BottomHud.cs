using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bottom menu buttons and their notification badges. Each button's name, minus its first two
/// characters and lowercased, is both its notification key and its click action.
/// </summary>
public class BottomHud : InitDependentMonoBehavior
{
    // Container that has the buttons under it.
    public Transform buttonContainer;

    static Dictionary<string, int> pt;

    protected override void DoStart()
    {
        GameManager.EventManager.AddListener<NotifUpdatedEvent>(HandleNotifUpdate);
        GameManager.EventManager.AddListener<ButtonClickedEvent>(HandleButtonClicked);

        UpdateNotifs();
    }
    void OnDestroy()
    {
        GameManager.DetachListener<NotifUpdatedEvent>(HandleNotifUpdate);
        GameManager.DetachListener<ButtonClickedEvent>(HandleButtonClicked);
    }

    /// <summary>
    /// Updates the number in the notification nubs.
    /// </summary>
    private void UpdateNotifs()
    {
        // Every child of the container must have a name of at least two characters, or Substring
        // throws. For example, "b_Crew" gives the key "crew".
        for (int i = 0; i < buttonContainer.childCount; i++)
        {
            GameObject go = buttonContainer.GetChild(i).gameObject;
            string key = go.name.Substring(2).ToLower();
            SetNotifBadge(go, (uint)GameManager.Player.NotifManager().GetNotif(key));
        }
    }

    /// <summary>
    /// Sets the label on a button.
    /// </summary>
    /// <param name="button"></param>
    /// <param name="buttonText"></param>
    protected void SetButtonText(GameObject button, string buttonText)
    {
        if (button == null)
        {
            // We just return without doing anything if the button is null
            return;
        }

        UILabel label = button.GetComponentInChildren<UILabel>();

        if (label != null)
        {
            label.text = buttonText;
        }
    }

    /// <summary>
    /// The label is always updated, even when the badge is hidden. Buttons without a
    /// NotificationController are skipped.
    /// </summary>
    protected void SetNotifBadge(GameObject button, uint value)
    {
        var noti = button.GetComponent<NotificationController>();

        if (noti != null)
        {
            noti.label.text = value.ToString();

            if (value > 0)
            {
                // Enable the badge
                noti.NotificationContainer.SetActive(true);
            }
            else
            {
                // Disable the badge when there are no notifications
                noti.NotificationContainer.SetActive(false);
            }
        }
    }

    private bool HandleNotifUpdate(NotifUpdatedEvent evt)
    {
        UpdateNotifs();
        return false;
    }

    /// <summary>
    /// Change UI state after the button is pressed
    /// </summary>
    /// <param name="evt"></param>
    private bool HandleButtonClicked(ButtonClickedEvent evt)
    {
        // Clicks from other panels are ignored.
        if (evt.PanelId != AnimatableUIPanel.BottomHud)
        {
            return false;
        }

        // Strip the two-character prefix off from the button name 
        string btnName = evt.ButtonName.Substring(2).ToLower();

        // Names without a matching case do nothing. Renaming a button object changes both its
        // action here and its notification key.
        switch (btnName)
        {
            case "events":
                GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectSpecialContext(), true));
                break;
            case "crew":
                GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
                break;
            case "crates":
                GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.CardShop, string.Empty, null), false));
                break;
            case "other":
                GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new SettingsState(), false));
                break;                
            case "arena":
                GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), false));
                break;
        }

        return false;
    }
}
