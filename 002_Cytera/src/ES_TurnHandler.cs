/*
 * Turns queued battle events into timed visual reactions (effects, post-effects and flying text)
 * and plays them in dependency order. AddEvent buffers events, and each ActionCompleteEvent closes
 * one batch. SyncedUpdate takes one batch per turn through HandleTurn, and TurnEnded must be
 * called before the next batch is taken. Each event becomes zero or more ES_DelayedReaction
 * entries in a shared list, linked by guid strings in dependsOnGuids. A reaction runs once
 * Progress has cleared its dependencies and its delay has passed, and it is then removed from the
 * list.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

public class ES_TurnHandler : MonoBehaviour
{
	/// <summary>
	/// Pending events in arrival order; ActionCompleteEvent entries split the queue into batches.
	/// </summary>
	private Queue<BaseEvent> _eventQueue = new Queue<BaseEvent>();
	/// <summary>
	/// Number of ActionCompleteEvent markers still queued, i.e. complete batches waiting; AddEvent
	/// raises it and DrainQueue lowers it.
	/// </summary>
	private int _depth = 0;
	/// <summary>
	/// Set from the start of a batch until TurnEnded; while it is set, HandleTurn takes no new
	/// batch.
	/// </summary>
	private bool _processing = false;
	/// <summary>
	/// Scratch list for one batch; DrainQueue fills it and HandleTurn clears it after processing.
	/// </summary>
	private List<BaseEvent> _processList = new List<BaseEvent>();
	/// <summary>
	/// Reactions waiting to run, in insertion order; FindDependency and GetEffectGuids search it,
	/// and SyncedUpdate removes entries as they execute.
	/// </summary>
	private List<ES_DelayedReaction> _delayedReactions = new List<ES_DelayedReaction>();

	public bool Processing
	{
		get
		{
			return _processing;
		}
	}

	public int DelayedReactionsCount
	{
		get
		{
			return _delayedReactions.Count;
		}
	}

	public void AddEvent(BaseEvent evt)
	{
		_eventQueue.Enqueue(evt);
		if (evt is ActionCompleteEvent)
		{
			_depth++;
		}
	}

	/// <summary>
	/// First takes a new batch if one is complete and no turn is in progress, then runs every
	/// reaction that is ready.
	/// </summary>
	public void SyncedUpdate()
	{
		if (_depth > 0)
		{
			HandleTurn();
		}
		if (_delayedReactions.Count > 0)
		{
			for (int i = 0; i < _delayedReactions.Count; i++)
			{
				ES_DelayedReaction item = _delayedReactions[i];
				// The delay timer starts only after all dependencies are cleared, so the delay
				// counts from that point; e.g. a delay of 0.5 cleared at Time.time 10 gives a
				// timeout of 10.5.
				if (!item.delayed && item.dependsOnGuids.Count == 0 && item.delay > 0f)
				{
					item.timeout = Time.time + item.delay;
					item.delayed = true;
				}
				// The constant is the smallest positive float, so the first test holds only for a
				// dependency-free reaction with zero or negative delay. Such a reaction runs in
				// the same pass that sees its dependencies cleared; otherwise a passed timeout
				// triggers it.
				if ((item.dependsOnGuids.Count == 0 && item.delay < 1.401298E-45f) || Time.time > item.timeout)
				{
					item.Execute(this);
					// Stepping i back after RemoveAt stops the next reaction, now shifted into
					// slot i, from being skipped.
					_delayedReactions.RemoveAt(i);
					i--;
				}
			}
		}
	}

	/// <summary>
	/// Unless this is called after a batch, HandleTurn never takes the next one, even while _depth
	/// stays above zero.
	/// </summary>
	public void TurnEnded()
	{
		_processing = false;
	}

	private void HandleTurn()
	{
		// Allows one batch per turn; e.g. with two complete batches queued, the second waits for
		// TurnEnded.
		if (!_processing)
		{
			_processing = true;
			DrainQueue();
			_processList.ForEach(ProcessEvent);
			_processList.Clear();
		}
	}

	/// <summary>
	/// Moves events up to the first ActionCompleteEvent into _processList and consumes that marker;
	/// later events stay queued. Example: queue A, B, Complete, C, Complete with _depth 2 leaves C,
	/// Complete and _depth 1.
	/// </summary>
	private void DrainQueue()
	{
		while (_eventQueue.Count > 0)
		{
			BaseEvent baseEvent = _eventQueue.Dequeue();
			if (baseEvent is ActionCompleteEvent)
			{
				_depth--;
				break;
			}
			_processList.Add(baseEvent);
		}
	}

	private void ProcessEvent(BaseEvent evt)
	{
		if (evt is ActionCompleteEvent)
		{
			return;
		}
		if (evt is HpChangedEvent)
		{
			// An HP change waits on every dependable reaction queued at this point, including
			// those created earlier in the same batch.
			ES_DelayedReaction delayedReactionForEffect = GetDelayedReactionForEffect(evt as HpChangedEvent);
			if (delayedReactionForEffect == null)
			{
				return;
			}
			_delayedReactions.Add(delayedReactionForEffect);
			return;
		}
		bool allowflyingText;
		BasePower parentPower;
		string powerId;
		string eventType;
		GameObject owner;
		GameObject target;
		float delay;
		PowerComponent.AttributeType attribute;
		// Fills the locals for the event's own side.
		EventSequencerHelper.GetEventProperties(evt, out allowflyingText, out parentPower, out powerId, out eventType, out target, out owner, out delay, out attribute);
		// Without an owner, neither side is queued.
		if (owner != null)
		{
			AddDelayedReactionForEffect(allowflyingText, parentPower, powerId, CardUtils.GetArmyType(owner), eventType, owner, target, evt, delay, attribute);
			// Reuses the same locals for the reacting side; a second reaction is queued only when
			// that side has a parent power.
			EventSequencerHelper.GetReactingEventProperties(evt, out allowflyingText, out parentPower, out powerId, out eventType, out target, out owner, out delay, out attribute);
			if (parentPower != null)
			{
				AddDelayedReactionForEffect(allowflyingText, parentPower, powerId, CardUtils.GetArmyType(owner), eventType, owner, target, evt, delay, attribute);
			}
		}
	}

	/// <summary>
	/// Builds a reaction with no effect, only a DelayedEvent to raise; ignoreAsDependency keeps
	/// later reactions from waiting on it.
	/// </summary>
	private ES_DelayedReaction GetDelayedReactionForEffect(HpChangedEvent evt)
	{
		ES_DelayedReaction reaction = new ES_DelayedReaction();
		reaction.target = evt.Entity();
		GetEffectGuids(reaction.dependsOnGuids);
		reaction.evt = evt;
		reaction.throwEvent = new DelayedEvent(evt);
		reaction.ignoreAsDependency = true;
		return reaction;
	}

	/// <summary>
	/// Queues up to three linked reactions for the prefab found by power id, army type and event
	/// type: the main effect, an optional post-effect and optional flying text. The text and
	/// post-effect both depend on the main effect's guid. They enter the list in the order effect,
	/// post-effect, text.
	/// </summary>
	private void AddDelayedReactionForEffect(bool allowflyingText, BasePower parentPower, string powerId, ArmyType armyType, string eventType, GameObject owner, GameObject target, BaseEvent evt, float delay, PowerComponent.AttributeType attribute)
	{
		GameObject reactionObject = BattleManager.Instance.BattleReactionCache.FindReaction(powerId, armyType, eventType);
		ES_DelayedReaction textReaction = null;
		if (allowflyingText && evt is IFlyingTextGenerator)
		{
			textReaction = new ES_DelayedReaction();
			textReaction.owner = owner;
			textReaction.target = target;
			textReaction.ignoreAsDependency = true;
			textReaction.textGenerator = (evt as IFlyingTextGenerator);
		}
		// Unity's overloaded null check also treats a destroyed object as null. With no prefab,
		// any text reaction is queued alone with no dependencies.
		if (!(reactionObject != null))
		{
			if (textReaction != null)
			{
				_delayedReactions.Add(textReaction);
			}
			return;
		}
		EventReaction reaction = reactionObject.GetComponent<EventReaction>();
		if (!(reaction != null) || !(reaction.eventEffect != null))
		{
			if (textReaction != null)
			{
				_delayedReactions.Add(textReaction);
			}
			return;
		}
		ES_DelayedReaction effectReaction = new ES_DelayedReaction();
		// Set when the target is listed in parentPower.rangeTargets.
		effectReaction.mHiddenVisual = parentPower.rangeTargets.Contains(target);
		effectReaction.owner = owner;
		effectReaction.target = target;
		// Each reaction gets its own clone of the prefab's effect, created inactive.
		AbstractEventEffect effect = (AbstractEventEffect)UnityEngine.Object.Instantiate(reaction.eventEffect);
		effect.mAttribute = attribute;
		effect.mParentPower = parentPower;
		effect.gameObject.SetActive(false);
		effectReaction.effect = effect;
		bool missed = false;
		// Dodge and miss both call SetTargetEffect(false); a miss also forces the missed state and
		// later skips the post-effect.
		if (evt is EffectAppliedEvent && ((EffectAppliedEvent)evt).Effect() is EffectDodgeAttack)
		{
			effectReaction.effect.SetToggleKey(AbstractEventEffect.ToggleType.Dodge);
			effectReaction.effect.SetTargetEffect(false);
		}
		else if (evt is EffectAppliedEvent && ((EffectAppliedEvent)evt).Effect() is EffectMissAttack)
		{
			effectReaction.effect.SetToggleKey(AbstractEventEffect.ToggleType.Miss);
			effectReaction.effect.SetTargetEffect(false);
			missed = true;
			effectReaction.effect.ForceMissed(true);
		}
		else if (evt is EffectResponseReflectionEvent && ((EffectResponseReflectionEvent)evt).IsMissed())
		{
			effectReaction.effect.SetToggleKey(AbstractEventEffect.ToggleType.Miss);
			effectReaction.effect.SetTargetEffect(false);
			missed = true;
			effectReaction.effect.ForceMissed(true);
		}
		else
		{
			effectReaction.effect.SetToggleKey(AbstractEventEffect.ToggleType.Hit);
		}
		effectReaction.mParentPower = parentPower;
		effectReaction.effectArgs = reaction.effectArgs;
		// Only main effect reactions are dependable, so FindDependency and GetEffectGuids see them
		// and no other reactions.
		effectReaction.ignoreAsDependency = false;
		effectReaction.templateName = powerId + "_" + eventType + "_effect";
		// Chains this effect after the earliest matching effect of a related event, e.g. an
		// applied effect after its power's use.
		string dependency = FindDependency(evt);
		if (dependency != null)
		{
			effectReaction.dependsOnGuids.Add(dependency);
		}
		effectReaction.evt = evt;
		effectReaction.delay = delay;
		_delayedReactions.Add(effectReaction);
		if (textReaction != null && effectReaction != null)
		{
			textReaction.dependsOnGuids.Add(effectReaction.guid.ToString());
		}
		// A miss, or a prefab without a post effect, ends here with the text queued after the
		// effect.
		if (!(reaction.postEventEffect != null) || missed)
		{
			if (textReaction != null)
			{
				_delayedReactions.Add(textReaction);
			}
			return;
		}
		ES_DelayedReaction postEffectReaction = new ES_DelayedReaction();
		postEffectReaction.owner = owner;
		postEffectReaction.target = target;
		AbstractEventEffect postEffect = (AbstractEventEffect)UnityEngine.Object.Instantiate(reaction.postEventEffect);
		postEffectReaction.effect = postEffect;
		postEffect.gameObject.SetActive(false);
		postEffectReaction.mParentPower = parentPower;
		postEffect.mAttribute = attribute;
		postEffect.mParentPower = parentPower;
		// Only the dodge case is mirrored; misses never reach this point.
		if (evt is EffectAppliedEvent && ((EffectAppliedEvent)evt).Effect() is EffectDodgeAttack)
		{
			postEffectReaction.effect.SetToggleKey(AbstractEventEffect.ToggleType.Dodge);
			postEffectReaction.effect.SetTargetEffect(false);
		}
		else
		{
			postEffectReaction.effect.SetToggleKey(AbstractEventEffect.ToggleType.Hit);
		}
		postEffectReaction.effectArgs = reaction.postEffectArgs;
		if (effectReaction != null)
		{
			postEffectReaction.dependsOnGuids.Add(effectReaction.guid.ToString());
		}
		postEffectReaction.ignoreAsDependency = true;
		postEffectReaction.templateName = powerId + "_" + eventType + "_postEffect";
		_delayedReactions.Add(postEffectReaction);
		if (textReaction != null)
		{
			_delayedReactions.Add(textReaction);
		}
	}

	/// <summary>
	/// Adds to store the guid of each dependable reaction currently queued.
	/// </summary>
	private void GetEffectGuids(List<string> store)
	{
		foreach (ES_DelayedReaction delayedReaction in _delayedReactions)
		{
			if (!delayedReaction.ignoreAsDependency)
			{
				store.Add(delayedReaction.guid.ToString());
			}
		}
	}

	/// <summary>
	/// Returns the guid of the first dependable queued reaction that this event follows. It
	/// searches from the closest link, a modified or applied effect, out to the power's
	/// PowerUsedEvent. It returns null for a power use, for other event types or when nothing
	/// matches, which leaves the reaction with no dependency.
	/// </summary>
	private string FindDependency(BaseEvent evt)
	{
		List<ES_DelayedReaction> list = _delayedReactions.FindAll((ES_DelayedReaction o) => !o.ignoreAsDependency);
		if (evt is PowerUsedEvent)
		{
			return null;
		}
		if (evt is EffectAppliedEvent)
		{
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is PowerUsedEvent && ((PowerUsedEvent)item.evt).Power() == ((EffectAppliedEvent)evt).Effect().ParentPower())
				{
					return item.guid.ToString();
				}
			}
			return null;
		}
		if (evt is EffectOngoingEvent)
		{
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is EffectAppliedEvent && ((EffectAppliedEvent)item.evt).Effect() == ((EffectOngoingEvent)evt).Effect())
				{
					return item.guid.ToString();
				}
			}
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is PowerUsedEvent && ((PowerUsedEvent)item.evt).Power() == ((EffectOngoingEvent)evt).Effect().ParentPower())
				{
					return item.guid.ToString();
				}
			}
			return null;
		}
		if (evt is EffectModifiedEvent)
		{
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is EffectAppliedEvent && ((EffectAppliedEvent)item.evt).Effect() == ((EffectModifiedEvent)evt).Effect())
				{
					return item.guid.ToString();
				}
			}
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is PowerUsedEvent && ((PowerUsedEvent)item.evt).Power() == ((EffectModifiedEvent)evt).Effect().ParentPower())
				{
					return item.guid.ToString();
				}
			}
			return null;
		}
		if (evt is EffectResponseEvent)
		{
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is EffectModifiedEvent && ((EffectModifiedEvent)item.evt).Effect() == ((EffectResponseEvent)evt).Effect())
				{
					return item.guid.ToString();
				}
			}
			foreach (ES_DelayedReaction item in list)
			{
				// Exact type comparison, unlike the is checks elsewhere, so subclasses of
				// EffectAppliedEvent are not matched here.
				if (item.evt.GetType() == typeof(EffectAppliedEvent) && ((EffectAppliedEvent)item.evt).Effect() == ((EffectResponseEvent)evt).Effect())
				{
					return item.guid.ToString();
				}
			}
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is PowerUsedEvent && ((PowerUsedEvent)item.evt).Power() == ((EffectResponseEvent)evt).Effect().ParentPower())
				{
					return item.guid.ToString();
				}
			}
			return null;
		}
		if (evt is EffectRemovedEvent)
		{
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is EffectAppliedEvent && ((EffectAppliedEvent)item.evt).Effect() == ((EffectRemovedEvent)evt).Effect())
				{
					return item.guid.ToString();
				}
			}
			foreach (ES_DelayedReaction item in list)
			{
				if (item.evt is PowerUsedEvent && ((PowerUsedEvent)item.evt).Power() == ((EffectRemovedEvent)evt).Effect().ParentPower())
				{
					return item.guid.ToString();
				}
			}
			return null;
		}
		return null;
	}

	public void Progress(Guid guid)
	{
		Progress(guid.ToString());
	}

	/// <summary>
	/// Clears a finished guid from every waiting reaction; a reaction whose list becomes empty is
	/// picked up by the next SyncedUpdate pass. List.Remove drops one occurrence per call.
	/// </summary>
	public void Progress(string guidStr)
	{
		foreach (ES_DelayedReaction delayedReaction in _delayedReactions)
		{
			if (delayedReaction.dependsOnGuids.Contains(guidStr))
			{
				delayedReaction.dependsOnGuids.Remove(guidStr);
			}
		}
	}
}
