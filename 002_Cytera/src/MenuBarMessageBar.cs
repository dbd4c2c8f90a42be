/*
 * Shows the menu bar HUD message and its image, plus either a countdown or its text, and hides the
 * bar when there is nothing to show.
 */
using UnityEngine;
using Cytera.Core;

public class MenuBarMessageBar : InitDependentMonoBehavior
{
    public GameObject MessageBarContainer;
    public UILabel MessageLabel;
    public UITexture MissionImage;
    public HudCountdownWidget MenuBarCountdown;

    protected override void DoStart()
    {
        UpdateMessages();
    }


    public void UpdateMessages()
    {
        bool showMessage = false;
        MenuBarHudMessageInstance message = GameManager.Player.HudMessageManager().GetHudMessage<MenuBarHudMessageInstance>();
        if (message != null)
        {
            message.ApplyToTexture(MissionImage, TextureResourceId.Size.Normal);
            if (message.CanShowCountdown())
            {
                showMessage = true;
                // The countdown calls back into UpdateMessages when it ends, so the bar re-queries
                // the message; one second is added to the remaining time.
                MenuBarCountdown.OnComplete = UpdateMessages;
                MenuBarCountdown.SetTimer(message.Conditions.GetSecondsUntilEndRemaining() + 1);
            }
            else
            {
                MessageLabel.text = message.GetMessage();
                showMessage = !string.IsNullOrEmpty(MessageLabel.text);
            }
        }
        MessageBarContainer.SetActive(showMessage);
    }
}
