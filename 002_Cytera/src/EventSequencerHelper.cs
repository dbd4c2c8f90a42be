/*
 * Turns a battle event into the fields the sequencer needs to present it: the power and its
 * prototype id, a type label, the target and owner objects, a reaction delay, whether to show
 * flying text, and an attribute. GetEventProperties covers each event kind from the acting side;
 * GetReactingEventProperties covers only an effect modification, seen from the modified card.
 * Unmatched events get null references, zero delay, no flying text and an Invalid attribute.
 */
using UnityEngine;

public class EventSequencerHelper
{
	public static void GetEventProperties(Cytera.Core.BaseEvent evt, out bool showFlyingText, out BasePower power , out string powerId , out string eventType , out GameObject target, out GameObject owner, out float delay, out PowerComponent.AttributeType attribute)
	{
		if (evt is PowerUsedEvent)
		{
			var powerUsedEvent = evt as PowerUsedEvent;
			power = powerUsedEvent.Power();
			powerId = power.Prototype().id;
			eventType = "PowerUsed";
			owner = power.Owner();
			// With no targets, the owner itself is used as the target.
			target = power.Targets().targets.Count > 0 ? power.Targets().targets[0]._target : owner;
			delay = 0;
			showFlyingText = true;
			attribute = PowerComponent.AttributeType.Invalid;
		}
		else if (evt is EffectAppliedEvent)
		{
			var effectAppliedEvent = evt as EffectAppliedEvent;
			power = effectAppliedEvent.Effect().ParentPower();
			powerId = power.Prototype().id;
			var effect = effectAppliedEvent.Effect();
			var duration = effect.mDuration;
			// A positive duration marks a status: mDuration 3 gives "StatusApplied", while 0 or
			// less gives "EffectApplied".
			eventType = duration <= 0 ? "EffectApplied" : "StatusApplied";
			target = effect.TargetCard();
			owner = power.Owner();
			delay = power.GetReactionDelayTime(evt);
			showFlyingText = true;
			attribute = effect.mAttribute;
		}
		else if (evt is EffectOngoingEvent)
		{
			var effectOngoingEvent = evt as EffectOngoingEvent;
			power = effectOngoingEvent.Effect().ParentPower();
			powerId = power.Prototype().id;
			eventType = "EffectOngoing";
			target = effectOngoingEvent.Effect().TargetCard();
			owner = power.Owner();
			delay = 0;
			showFlyingText = true;
			attribute = effectOngoingEvent.Effect().mAttribute;
		}
		else if (evt is EffectModifiedEvent)
		{
			var effectModifiedEvent = evt as EffectModifiedEvent;
			// The power comes from the modifying effect, while target and attribute come from the
			// effect being modified.
			power = effectModifiedEvent.ModifierEffect().ParentPower();
			powerId = power.Prototype().id;
			eventType = "EffectModified";
			target = effectModifiedEvent.Effect().TargetCard();
			owner = power.Owner();
			delay = power.GetReactionDelayTime(evt);
			showFlyingText = true;
			attribute = effectModifiedEvent.Effect().mAttribute;
		}
		else if (evt is EffectRemovedEvent)
		{
			var effectRemovedEvent = evt as EffectRemovedEvent;
			power = effectRemovedEvent.Effect().ParentPower();
			
			// A removed effect may no longer have a parent power; the id and owner stored on the
			// effect are used instead, with no delay.
			if (power != null)
			{
				powerId = power.Prototype().id;
				owner = effectRemovedEvent.Effect().ParentPower().Owner();
				delay = power.GetReactionDelayTime(evt);
			}
			else
			{
				powerId = effectRemovedEvent.Effect().mParentPowerID;
				power = null;
				owner = effectRemovedEvent.Effect().mParentPowerOwner;
				delay = 0;
			}
			eventType = "EffectRemoved";
			target = effectRemovedEvent.Effect().TargetCard();
			attribute = effectRemovedEvent.Effect().mAttribute;
			showFlyingText = true;
		}
		else if (evt is EffectResponseEvent)
		{
			var effectResponseEvent = evt as EffectResponseEvent;
			power = effectResponseEvent.Effect().ParentPower();
			powerId = power.Prototype().id;
			eventType = effectResponseEvent.GetSequencerName();
			// Owner and target are swapped relative to the other branches: the effect's target
			// card becomes the owner and the power's owner becomes the target.
			target = power.Owner();
			owner = effectResponseEvent.Effect().TargetCard();
			delay = power.GetReactionDelayTime(evt);
			showFlyingText = true;
			attribute = effectResponseEvent.Effect().mAttribute;
		}
		else
		{
			power = null;
			powerId = null;
			eventType = null;
			owner = null;
			target = null;
			delay = 0;
			showFlyingText = false;
			attribute = PowerComponent.AttributeType.Invalid;
		}
	}

	public static void GetReactingEventProperties(Cytera.Core.BaseEvent evt, out bool showFlyingText, out BasePower power , out string powerId , out string eventType , out GameObject target, out GameObject owner, out float delay, out PowerComponent.AttributeType attribute)
	{
		if(evt is EffectModifiedEvent)
		{
			var effectModifiedEvent = evt as EffectModifiedEvent;
			var cardGO = effectModifiedEvent.Effect().TargetCard();
			target = cardGO;
			// The reacting power is the target card's standard power, not the one behind the
			// effect; with none, every output is reset, including target.
			power = CardUtils.GetActualStandardPower(cardGO);
			
			if (power != null)
			{
				powerId = power.Prototype().id;
				eventType = "Reflecting";
				owner = power.Owner();
				delay = power.GetReactionDelayTime(evt);
				// Reflections never show flying text.
				showFlyingText = false;
				attribute = effectModifiedEvent.Effect().mAttribute;
			}
			else
			{
				power = null;
				powerId = null;
				eventType = null;
				owner = null;
				target = null;
				delay = 0;
				showFlyingText = false;
				attribute = PowerComponent.AttributeType.Invalid;
			}
		}
		else
		{
			power = null;
			powerId = null;
			eventType = null;
			owner = null;
			target = null;
			delay = 0;
			showFlyingText = false;
			attribute = PowerComponent.AttributeType.Invalid;
		}
	}
}
