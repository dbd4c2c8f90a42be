/*
 * Shows the ready icon of the portrait card's power and fades it in when that power becomes ready,
 * then fades it out when the card uses a power that is neither passive nor standard. Start sets
 * both fades to run from 0 to 1, so playing them forward fades in and playing them backward fades
 * out. Start also asks CardUtils to signal the card's ready powers, and only then subscribes to
 * the ready and used events.
 */
using UnityEngine;
using static BattleHelper;
using Cytera.Core;

public class PowerContainerHandler : MonoBehaviour
{

    public UITexture powerIcon;
    public UISprite activeBackground;
    public UISprite inactiveBackground;

    //References the card that this power container belongs to
    public PortraitCardHandler portraitHandler;

    private TweenAlpha powerAlpha;
    private TweenAlpha bgAlpha;

    private void Start()
    {
        // Needs TweenAlpha components on activeBackground and on this object; both are set to run
        // from 0 to 1.
        bgAlpha = activeBackground.GetComponent<TweenAlpha>();
        bgAlpha.from = 0.0f;
        bgAlpha.to = 1.0f;

        powerAlpha = GetComponent<TweenAlpha>();
        powerAlpha.from = 0.0f;
        powerAlpha.to = 1.0f;

        CardUtils.SignalReadyPowers(Card);

        BattleEventManager.AddListener<PowerReadyEvent>(HandlePowerReady, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<PowerUsedEvent>(HandlePowerUsed, EventManager.Priority.DEFAULT);
    }

    private void OnDestroy()
    {
        BattleEventManager.DetachListener<PowerReadyEvent>(HandlePowerReady);
        BattleEventManager.DetachListener<PowerUsedEvent>(HandlePowerUsed);
    }

    private GameObject Card
    {
        get
        {
            return portraitHandler.Card;
        }
    }

    private void DoTween(bool forward)
    {
        powerAlpha.Play(forward);
        bgAlpha.Play(forward);
    }

    public void Show()
    {
        if(!activeBackground.enabled)
        {
            activeBackground.enabled = true;
        }
        
        // The inactive background is switched off at once, while the active background and icon
        // fade in.
        inactiveBackground.enabled = false;
        DoTween(true);
    }

    public void Hide()
    {
        // The inactive background comes back at once, while the active layers fade out over it.
        inactiveBackground.enabled = true;
        DoTween(false);
    }

    bool HandlePowerReady(PowerReadyEvent evt)
    {
        GameObject card = evt.Power().Owner();

        // Matching uses CardUtils.IsSameCard here, but reference equality in HandlePowerUsed.
        if (CardUtils.IsSameCard(card, Card))
        {
            GameLog.Log("Showing ready power", "POWERS");
            // With no ready icon set, the container still shows with whatever texture it already
            // has.
            if(!string.IsNullOrEmpty(evt.Power().Prototype().readyIcon))
            {
                NGUITextureUtils.ReplaceTexture(powerIcon, 
                    new TextureResourceId(evt.Power().Prototype().readyIcon, "PowerIcons", TextureResourceId.Size.Normal))
                    .WithErrorHandler((id, errorMSG, timedOut, ex) => {
                        if (powerIcon != null) powerIcon.mainTexture = Resources.Load<Texture>("UI/PowerNotFound");
                        GameLog.LogAlways("[PowerContainerHandler] Could not load power image: " + errorMSG);
                    });

            }
            // Runs whenever the card matches, whether or not the icon load succeeds.
            Show();
        }

        return false;
    }

    bool HandlePowerUsed(PowerUsedEvent evt)
    {
        GameObject card = evt.Power().Owner();

        if (card == Card)
        {
            // Passive and standard powers do not hide the container.
            if (!evt.Power().GetPassive() && !CardUtils.IsStandardPower(Card, evt.Power()))
            {
                Hide();
            }
        }

        return false;
    }

}
