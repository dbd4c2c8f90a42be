/*
 * Entry that plays a visual effect on a target card and, once processed, forwards a follow-up
 * event and flying text. StartEntry sets a deadline of two seconds, or eight for listed owner
 * cards and for a delayed HP-change follow-up. When that deadline passes while requirements still
 * block the entry, the update clears them so it becomes ready on the next update. Processing then
 * either executes the effect's first child effect or destroys it and finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Cytera.Core;

public class ES_EffectEntry : ES_BaseEntry
{
    private const float timeOutDelay = 2; // clamps each event to 2 seconds.
    private const float timeOutDelayLong = 8;

    static private List<string> longDelayExceptions = new List<string>() {"darth01", "darth02", "darth03", "darth04", "stormtrooper11", "army04"}; 

    /// <summary>
    /// False when the owner is missing or has no CardInstanceComponent; otherwise matches the
    /// card's prototype id against the list above.
    /// </summary>
    static private bool IsLongDelayHackException( GameObject owner ) 
    {  
        if(owner == null || owner.GetComponent<CardInstanceComponent>() == null)
        {
            return false;        
        }

        string cardID = CardUtils.GetCardInstance(owner).GetPrototypeId();
        return longDelayExceptions.Contains(cardID);
    }

    public AbstractEventEffect effect = null;
    public List<SerializableArg> effectArgs = null;
    public GameObject owner = null;
    public GameObject target = null;
    public BaseEvent evt = null;
    /// <summary>
    /// Default deadline from construction time; DoStartEntry replaces it.
    /// </summary>
    public float timeout = Time.time + 2;
    public Guid guid = Guid.NewGuid();
    public string templateName = String.Empty;
    public bool ignoreAsDependency = false;
    public IFlyingTextGenerator textGenerator = null;
    public BaseEvent throwEvent = null;
    public float delay = 0.0f;
    public bool delayed = false;
	public bool mHiddenVisual = false;
    public BasePower mParentPower = null;

    public ES_EffectEntry( ES_TurnContainer turnContainerContext ) : base(turnContainerContext)
    {
    }

    protected override void DoSyncedUpdate()
    {
        // Example: started at time 10 with a plain throw event, timeout is 12; at time 12.5 with a
        // requirement still unmet, the requirements are cleared.
        if  ( Time.time > timeout && !ReadyForProcess)
        {
            MakeRedyForProcess();
        }
    }

    protected override void DoProcess()
    {
        if ( effect != null && target != null)
        {
            DollLink doll = target.GetComponent<DollLink>();

            if( doll != null && doll.PaperDollInstance != null )
            {
                effect.name = templateName;
                effect.entry = this;
                // A cancelled effect is destroyed and the entry finished before any status
                // registration or execution.
                if( effect.ShouldCancel(effectArgs, owner, target) )
                {
                    GameObject.Destroy(effect.gameObject);
                    Finish();
                    return;
                }

				mParentPower.RegisterAnyStatusEffects(effect, owner, target, effectArgs);

                // The search includes inactive children and the effect object itself; only the
                // first match executes, only with a non-null owner, and null args become an empty
                // list.
                var effects = effect.GetComponentsInChildren<AbstractEventEffect>(true);

                if ( (effects.Length > 0) && (owner != null) )
                {
                    AbstractEventEffect childEffect = effects[0];
					childEffect.mHiddenVisual = mHiddenVisual;
                    childEffect.Execute(effectArgs ?? new List<SerializableArg>(), owner, target, guid);
                }
            }
            else
            {
                Finish();
                GameObject.Destroy(effect.gameObject);
            }
        }
        else
        {
            Finish();
        }

        // The follow-up event and flying text run on every path except cancellation, which returns
        // early.
        if( throwEvent != null)
        {
            BattleHelper.BattleEventManager.QueueEvent(throwEvent);
        }

        if(textGenerator != null)
        {
            IFlyingTextActor owneractor = GetTextActor(owner);
            IFlyingTextActor targetactor = GetTextActor(target);
            textGenerator.GenerateFlyingText(owneractor,targetactor);
        }
    }

    protected override void DoStartEntry()
    {
        if( IsLongDelayHackException(owner) )
        {
            timeout = Time.time + timeOutDelayLong;
        }
        else if( throwEvent != null )
        {
            // Only a DelayedEvent wrapping an HpChangedEvent gets the long deadline; other throw
            // events get the short one.
            if( throwEvent is DelayedEvent && ((DelayedEvent)throwEvent).GetEvent() is HpChangedEvent )
            {
                timeout = Time.time + timeOutDelayLong;
            }
            else
            {
                timeout = Time.time + timeOutDelay;
            }
        }
        else
        {
            timeout = Time.time + timeOutDelay;
        }
    }

    /// <summary>
    /// Prefers a PaperDollHandler under the visual actor and falls back to a PortraitCardHandler,
    /// which may itself be null.
    /// </summary>
    private static IFlyingTextActor GetTextActor(GameObject card)
    {
        var cardObject = AbstractEventEffect.GetVisualActor(card);
        if(cardObject == null) // there are cases we don't know off hand when owner and target are no longer valid
        {
            return null;
        }
        var paperDollActor = cardObject.GetComponentInChildren<PaperDollHandler>();
        if(paperDollActor != null)
        {
            return paperDollActor;
        }
        var portraitActor = cardObject.GetComponentInChildren<PortraitCardHandler>();
        return portraitActor;
    }
}
