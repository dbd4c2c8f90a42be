/*
 * Shows the gem sale HUD message: the main text always, then either a countdown or a secondary
 * text, with the container hidden when there is no message.
 */
using UnityEngine;

public class TopHudGemSale : InitDependentMonoBehavior
{
    public UILabel GemSaleText1;

    public UILabel GemSaleText2;

    public HudCountdownWidget GemSaleCountdown;

    public GameObject GemSaleContainer;

    public TopHudGemSale()
    {
    }

	protected override void DoStart() {
        UpdateMessages();
	}
	
	public void UpdateMessages()
	{
        GemSaleHudMessageInstance message = GameManager.Player.HudMessageManager().GetHudMessage<GemSaleHudMessageInstance>();
		if(message != null)
		{
            if (!GemSaleContainer.activeInHierarchy)
            {
                GemSaleContainer.SetActive(true);
            }
            GemSaleText1.text = message.GetMainMessage();
            if (message.CanShowCountdown())
            {
                // Re-running UpdateMessages on completion refreshes or hides the sale once the
                // timer, padded by one second, runs out.
                GemSaleCountdown.OnComplete = UpdateMessages;
                GemSaleCountdown.SetTimer(message.Conditions.GetSecondsUntilEndRemaining() + 1);
            }
            else
            {
                GemSaleText2.text = message.GetSecondaryMessage();
            }
        }
        else
        {
            GemSaleContainer.SetActive(false);
        }
    }
}
