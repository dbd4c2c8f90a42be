/*
 * Shows the energy sale HUD message in the top bar with either a countdown or a secondary text,
 * and hides the container when no message exists.
 */
using UnityEngine;

public class TopHudEnergySale : InitDependentMonoBehavior
{
    public UILabel EnergySaleText1;

    public UILabel EnergySaleText2;

    public HudCountdownWidget EnergySaleCountdown;

    public GameObject EnergySaleContainer;

    public TopHudEnergySale()
    {
    }

	protected override void DoStart() {
        UpdateMessages();
	}
	
	public void UpdateMessages()
	{
        EnergySaleHudMessageInstance message = GameManager.Player.HudMessageManager().GetHudMessage<EnergySaleHudMessageInstance>();
		if(message != null)
		{
            if (!EnergySaleContainer.activeInHierarchy)
            {
                EnergySaleContainer.SetActive(true);
            }
            EnergySaleText1.text = message.GetMainMessage();
            if (message.CanShowCountdown())
            {
                // When the countdown ends, UpdateMessages runs again, re-querying the message and
                // hiding the container if it is gone; one extra second is added to the remaining
                // time.
                EnergySaleCountdown.OnComplete = UpdateMessages;
                EnergySaleCountdown.SetTimer(message.Conditions.GetSecondsUntilEndRemaining() + 1);
            }
            else
            {
                EnergySaleText2.text = message.GetSecondaryMessage();
            }
        }
        else
        {
            EnergySaleContainer.SetActive(false);
        }
    }
}
