using System;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;
	
/// <summary>
/// Holds on to the data of a delayed reaction 
/// so it can be executed at a later time only when this is on the top of the queue and the dependencies have been synced.
/// </summary>
public class ES_DelayedReaction
{
	// the never changing guid identifying this r4eaction as an event (this should never change)
	public Guid guid = Guid.NewGuid();

	// because the effect reaction can be helpful on others we need to make sure we wait for their dependency sync
	public List<string> dependsOnGuids = new List<string>();

	// the effect for this reaction
	public AbstractEventEffect effect;

	// the parameters for the effect
	public List<SerializableArg> effectArgs;

	// the owner, usually the card doing the reaction
	public GameObject owner;

	// the target (optional)
	public GameObject target;

	// the event calling this event... to be honest this might not be needed
	public BaseEvent evt;

	// If set, Won't wait for async response from this event
	public bool ignoreAsDependency;
	
	// if a flying text generator exists for this power, this is the place it will be called from... 
	public IFlyingTextGenerator textGenerator;
	
	public BaseEvent throwEvent;

	public float delay;
	
	// Are we hidden visuals?
	public bool mHiddenVisual;

	public BasePower mParentPower;
	
	// times at which this event should be canceled, retried, or crash
	public float timeout = Time.time + 2f;
    public string templateName = string.Empty;

	public bool delayed;

	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute(ES_TurnHandler sequencer)
	{
		if (effect != null)
		{
            // Renames the effect object; SimpleProjectile looks up its weapon index by this name.
            effect.name = templateName;

			if (effect.ShouldCancel(effectArgs, owner, target))
			{
				// A cancelled effect is destroyed at once, and the throw event and flying text are
				// skipped too.
				GameObject.DestroyImmediate(effect.gameObject);
				return;
			}

			mParentPower.RegisterAnyStatusEffects(effect, owner, target, effectArgs);

			AbstractEventEffect[] childComponents = effect.GetComponentsInChildren<AbstractEventEffect>(true);
			
			if(childComponents.Length > 0)
			{
				// Only the first effect found in the hierarchy, including inactive objects, is
				// executed.
				AbstractEventEffect castedEffect = childComponents[0];
				// inject hidden visual from reaction (DELAY... this will cause a crash if we hide something that excecutes)
				castedEffect.mHiddenVisual = mHiddenVisual;
				
				// Null arguments are replaced by an empty list so that the effects always get a
				// list.
				castedEffect.Execute(effectArgs != null ? effectArgs : new List<SerializableArg>(), owner, target, guid);
			}
		}

		if (throwEvent != null)
		{
			BattleHelper.BattleEventManager.QueueEvent(throwEvent);
		}

		if (textGenerator != null)
		{
			IFlyingTextActor textOwner = GetTextActor(owner);
			IFlyingTextActor textTarget = GetTextActor(target);

			textGenerator.GenerateFlyingText(textOwner, textTarget);
		}
	}

	/// <summary>
	/// Prefers the paper doll and falls back to the portrait handler; returns null when the card
	/// has no visual actor.
	/// </summary>
	private static IFlyingTextActor GetTextActor(GameObject card)
	{
		GameObject actor = AbstractEventEffect.GetVisualActor(card);

		if (actor == null)
		{
			return null;
		}

		PaperDollHandler doll = actor.GetComponentInChildren<PaperDollHandler>();
		
		if (doll != null)
		{
			return doll;
		}

		return actor.GetComponentInChildren<PortraitCardHandler>();
	} 
}
