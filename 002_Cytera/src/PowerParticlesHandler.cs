using UnityEngine;
using static BattleHelper;
using Cytera.Core;

/// <summary>
/// Handles the particle effects which play when charging a power or
/// when a power is available to be used
/// </summary>
public class PowerParticlesHandler : MonoBehaviour
{
    //References the card that the power charger is on for the charge information
    public PortraitCardHandler portraitHandler;

    //The particles to play when a power is charging
    public GameObject ParticleCharging;

    //The particles to play when a power is ready
    public GameObject ParticleCharged;

    public GameObject PowerReady;

    private BasePower _activePower;

    //Is the special power of this card charged?
    private bool _powerCharged;

    private GameObject Card { get { return portraitHandler != null ? portraitHandler.Card : null; } }

	// Use this for initialization
	void Start ()
    {
        BattleEventManager.AddListener<PowerChargeEvent>(HandlePowerCharged, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<PowerReadyEvent>(HandlePowerReady, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<PowerUsedEvent>(HandlerPowerUsed, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<ActionReadyEvent>(HandleActionReady, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<ActionCancelledEvent>(HandleActionCancelled, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<EndTurnEvent>(HandleEndTurn, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<CardDeadEvent>(HandleCardDead, EventManager.Priority.DEFAULT);
    }

    void OnDestroy()
    {
        BattleEventManager.DetachListener<PowerChargeEvent>(HandlePowerCharged);
        BattleEventManager.DetachListener<PowerReadyEvent>(HandlePowerReady);
        BattleEventManager.DetachListener<PowerUsedEvent>(HandlerPowerUsed);
        BattleEventManager.DetachListener<ActionReadyEvent>(HandleActionReady);
        BattleEventManager.DetachListener<ActionCancelledEvent>(HandleActionCancelled);
        BattleEventManager.DetachListener<EndTurnEvent>(HandleEndTurn);
        BattleEventManager.DetachListener<CardDeadEvent>(HandleCardDead);
    }

    void Update()
    {
    }

    bool HandlePowerCharged(PowerChargeEvent evt)
    {
        GameObject card = evt.Power.Owner();
        if (card == Card)
        {
            if (!evt.Power.GetPassive())
            {
                // Only records the charge; the charging particles wait for the card's next
                // ActionReadyEvent.
                _powerCharged = true;
            }
        }
        return false;
    }

    bool HandlePowerReady(PowerReadyEvent evt)
    {
        GameObject card = evt.Power().Owner();
        if(card == Card)
        {
            if(!evt.Power().GetPassive())
            {
                PowerReady.SetActive(true);
                // Remembers which power lit the effect so that using another power won't clear it.
                _activePower = evt.Power();
                // Turning it off then on restarts the particle system even if it was already
                // active.
                ParticleCharged.SetActive(false);
                ParticleCharged.SetActive(true);
            }
        }
        return false;
    }

    bool HandlerPowerUsed(PowerUsedEvent evt)
    {
        GameObject card = evt.Power().Owner();
        if(card == Card)
        {
            if(!evt.Power().GetPassive())
            {
                //Only stop particles playing if the power used is the one this card displays a particle for
                if (_activePower == evt.Power())
                {
                    PowerReady.SetActive(false);
                }
            }
        }

        return false;
    }

    bool HandleActionReady(ActionReadyEvent evt)
    {
        if(evt.ArmyType() == ArmyType.TOON)
        {
            if(evt.Card() == Card)
            {
                if(_powerCharged)
                {
                    // Same off/on restart for the charging burst; the flag is cleared so one
                    // charge plays one burst.
                    ParticleCharging.SetActive(false);
                    ParticleCharging.SetActive(true);
                    _powerCharged = false;
                }
            }
        }
        return false;
    }

    bool HandleActionCancelled(ActionCancelledEvent evt)
    {
        return false;
    }

    bool HandleEndTurn(EndTurnEvent evt)
    {
        return false;
    }

    bool HandleCardDead(CardDeadEvent evt)
    {
        if(evt.Card() == Card)
        {
            // A dead card keeps no ready marker, even if its power was never used.
            PowerReady.SetActive(false);
        }
        return false;
    }


}
