/*
 * Turns game events into lists of event-sequencer entries for the current turn.
 * CreateEntryFromEvent, reached through the lazily created Factory instance, picks entries by
 * event type. Action completion gets an entry gated on the turn being processed. An HP change gets
 * a delayed entry that waits on earlier dependable effect entries. Other events get one or two
 * rounds of AddDelayedReactionForEffect, which looks up a cached battle reaction and builds
 * flying-text, effect and post-effect entries chained by finished-entry requirements, using
 * FindDependency to link each effect to an earlier entry in the turn container.
 */
using System.Collections.Generic;
using Cytera.Core;
using System;
using UnityEngine;

public class ES_EventEntryFactory 
{
	/// <summary>
	/// Single shared instance, created on the first read of Factory.
	/// </summary>
	static ES_EventEntryFactory _factory;

	private ES_EventEntryFactory()
	{
	}

	public static ES_EventEntryFactory Factory
	{
		get
		{
			if (_factory == null)
			{
				_factory = new ES_EventEntryFactory();
			}
			return _factory;
		}
	}

	/// <summary>
	/// Returns a new list that may be empty; entries are not added to turnContainerContext here,
	/// but its existing TurnEntries decide the dependencies. An ActionCompleteEvent that is not an
	/// HpChangedEvent also reaches the else branch, so it can yield both an action-complete entry
	/// and effect entries.
	/// </summary>
	public List<ES_BaseEntry> CreateEntryFromEvent(Cytera.Core.BaseEvent evt, ES_TurnContainer turnContainerContext)
	{
		List<ES_BaseEntry> newEntry = new List<ES_BaseEntry>();

		if (evt is ActionCompleteEvent)
		{
			ES_ActionCompleteEntry newEntry1 = new ES_ActionCompleteEntry(turnContainerContext);
			newEntry1.AddRequirement(new ES_TurnProcessedRequirement());
			newEntry.Add(newEntry1);
		}

		if (evt is HpChangedEvent)
		{
			HpChangedEvent epmEvt = evt as HpChangedEvent;
			
			ES_EffectEntry newEntry2 = new ES_EffectEntry(turnContainerContext);
			newEntry2.target = epmEvt.Entity();
			
			// Collects effect entries already in the turn, except those made for
			// EffectRemovedEvent; entries flagged ignoreAsDependency are dropped next, so the HP
			// change waits for all remaining effect entries.
			List<ES_EffectEntry> potentialDependencies = new List<ES_EffectEntry>();
			foreach (ES_BaseEntry entry in turnContainerContext.TurnEntries)
			{
				ES_EffectEntry eetry = entry as ES_EffectEntry;
				if (eetry != null && !(eetry.evt is EffectRemovedEvent))
				{
					potentialDependencies.Add(eetry);
				}
			}

			List<ES_EffectEntry> dependencies = potentialDependencies.FindAll(o => { return !o.ignoreAsDependency; });
			foreach(ES_BaseEntry entry in dependencies)
			{
				newEntry2.AddRequirement(new ES_EntryFinishedRequirement(entry));
			}
			
			newEntry2.evt = evt;
			// The event is wrapped so it is raised later, when this entry runs.
			newEntry2.throwEvent = new DelayedEvent(evt);
			// Keeps later HP and effect entries from waiting on this one.
			newEntry2.ignoreAsDependency = true;
			
			newEntry.Add(newEntry2);
		}
		else
		{
			string powerId;
			string eventType;
			GameObject owner;
			GameObject target;
			float delay;
			PowerComponent.AttributeType attribute;
			BasePower parentPower;
			bool allowFlyingText;
			
			// Reads the event's own properties through out parameters.
			EventSequencerHelper.GetEventProperties(evt, out allowFlyingText,out parentPower, out powerId, out eventType, out target, out owner, out delay, out attribute);
			
			// With no owner, only an ActionComplete entry, if any, is returned.
			if (owner != null) 
			{
				AddDelayedReactionForEffect(allowFlyingText,parentPower, powerId, CardUtils.GetArmyType(owner), eventType, owner, target, evt, delay, attribute, newEntry, turnContainerContext);
				
				// Reuses the same locals for the reacting side of the event; a second round of
				// entries is added only when this yields a parent power.
				EventSequencerHelper.GetReactingEventProperties(evt, out allowFlyingText, out parentPower, out powerId, out eventType, out target, out owner, out delay, out attribute);
				if (parentPower != null)
				{
					AddDelayedReactionForEffect(allowFlyingText,parentPower, powerId, CardUtils.GetArmyType(owner), eventType, owner, target, evt, delay, attribute, newEntry, turnContainerContext);
				}
			}
		}

		// Only the first returned entry is checked. For example, when a flying-text entry was
		// added first, newEntry[0] has no templateName and nothing is processed here.
		if (evt is EffectRemovedEvent && newEntry.Count > 0)
		{
			ES_EffectEntry entry1 = newEntry[0] as ES_EffectEntry;
			// On a match with this template name, the entry is readied, updated and processed at
			// once instead of waiting in the sequence.
			if (entry1 != null && entry1.templateName == "jjet_v1_EffectRemoved_effect")
			{
				entry1.MakeRedyForProcess();
				entry1.SyncedUpdate();
				entry1.Process();
			}
		}

		return newEntry;
	}
				
	/// <summary>
	/// Appends zero to three entries, in order: flying text, effect, post effect. Flying text needs
	/// allowflyingText and an IFlyingTextGenerator event; the effect pair needs a cached reaction
	/// with an eventEffect.
	/// </summary>
	private void AddDelayedReactionForEffect(bool allowflyingText,BasePower parentPower, string powerId, ArmyType armyType, string eventType, GameObject owner, GameObject target, BaseEvent evt, float delay,PowerComponent.AttributeType attribute, List<ES_BaseEntry> entries, ES_TurnContainer turnContainerContext) 
	{
		// Reaction prefab keyed by power id, army type and event type; null means no effect
		// entries.
		GameObject battleReactionObj = BattleManager.Instance.BattleReactionCache.FindReaction(powerId, armyType, eventType);
		ES_EffectEntry flyingTextEntry = null;

		if (allowflyingText && evt is IFlyingTextGenerator)
		{
			flyingTextEntry = new ES_EffectEntry(turnContainerContext);
			
			flyingTextEntry.owner = owner;
			flyingTextEntry.target = target;
			flyingTextEntry.ignoreAsDependency = true;
			flyingTextEntry.textGenerator = evt as IFlyingTextGenerator;
			
			entries.Add(flyingTextEntry);
		}

		if (battleReactionObj != null) 
		{
			EventReaction eventSettings = battleReactionObj.GetComponent<EventReaction>();
			
			if (eventSettings != null && eventSettings.eventEffect != null)
			{	
				ES_EffectEntry effectEntry = new ES_EffectEntry(turnContainerContext);
				//if power is AOE then we need to hide visuals except for the clicked target
				if (parentPower.rangeTargets.Contains(target))
				{
					effectEntry.mHiddenVisual = true;
				}
				else
				{
					effectEntry.mHiddenVisual = false;
				}

				effectEntry.owner = owner;
				effectEntry.target = target;
				
				// Each entry gets its own copy of the prefab effect, kept inactive until the
				// sequencer plays it.
				AbstractEventEffect instance = (AbstractEventEffect)UnityEngine.Object.Instantiate(eventSettings.eventEffect);
				instance.mAttribute = attribute;
				instance.mParentPower = parentPower;
				instance.gameObject.SetActive(false);
				
				effectEntry.effect = instance;

				// Set in both miss cases so the post effect is skipped.
				bool ignorePostEffect = false;
				// Toggle choice: dodge for an applied dodge effect, miss for an applied miss
				// effect or a missed reflection response, hit otherwise; the non-hit cases also
				// call SetTargetEffect(false).
				if(evt is EffectAppliedEvent && (evt as EffectAppliedEvent).Effect() is EffectDodgeAttack)
				{
					effectEntry.effect.SetToggleKey(AbstractEventEffect.ToggleType.Dodge);
					effectEntry.effect.SetTargetEffect(false);
				}
				else if(evt is EffectAppliedEvent && (evt as EffectAppliedEvent).Effect() is EffectMissAttack)
				{
					effectEntry.effect.SetToggleKey(AbstractEventEffect.ToggleType.Miss);
					effectEntry.effect.SetTargetEffect(false);
					ignorePostEffect = true;
					effectEntry.effect.ForceMissed(true);
				}
				else if(evt is EffectResponseReflectionEvent && (evt as EffectResponseReflectionEvent).IsMissed())
				{
					effectEntry.effect.SetToggleKey(AbstractEventEffect.ToggleType.Miss);
					effectEntry.effect.SetTargetEffect(false);
					ignorePostEffect = true;
					effectEntry.effect.ForceMissed(true);
				}
                else
                {
				    effectEntry.effect.SetToggleKey(AbstractEventEffect.ToggleType.Hit);
                }
				effectEntry.mParentPower = parentPower;
				effectEntry.effectArgs = eventSettings.effectArgs;
				// Unlike the flying-text, HP and post entries, the main effect can be waited on by
				// later entries.
				effectEntry.ignoreAsDependency = false;
				// For example, powerId "p1" and eventType "Applied" give "p1_Applied_effect".
				effectEntry.templateName = powerId + "_" + eventType + "_effect";
				
				// Searches only entries already in the turn container, so entries built in this
				// call are not candidates.
				ES_BaseEntry dependency = FindDependency(evt, turnContainerContext);
				if (dependency != null)
				{
					effectEntry.AddRequirement(new ES_EntryFinishedRequirement(dependency));
				}

				effectEntry.evt = evt;
				
				//add timed delay
				effectEntry.AddRequirement(new ES_TimedDelayRequirement(delay));
				
				entries.Add(effectEntry);


				// Flying text shows only after the effect entry finishes.
				if (flyingTextEntry != null && effectEntry != null)
				{
					flyingTextEntry.AddRequirement(new ES_EntryFinishedRequirement(effectEntry));
				}
				
				if (eventSettings.postEventEffect != null && !ignorePostEffect)
				{
					ES_EffectEntry postEffectEntry = new ES_EffectEntry(turnContainerContext);
					
					postEffectEntry.owner = owner;
					postEffectEntry.target = target;
					
					AbstractEventEffect postInstance = (AbstractEventEffect)UnityEngine.Object.Instantiate(eventSettings.postEventEffect);
					postEffectEntry.effect = postInstance;
					
					postInstance.gameObject.SetActive(false);
					postEffectEntry.mParentPower = parentPower;
					postInstance.mAttribute = attribute;
					postInstance.mParentPower = parentPower;
					// The post effect distinguishes only dodge from hit, since the miss cases skip
					// it.
					if(evt is EffectAppliedEvent && (evt as EffectAppliedEvent).Effect() is EffectDodgeAttack)
					{
						postEffectEntry.effect.SetToggleKey(AbstractEventEffect.ToggleType.Dodge);
						postEffectEntry.effect.SetTargetEffect(false);
					}
					else
					{
						postEffectEntry.effect.SetToggleKey(AbstractEventEffect.ToggleType.Hit);
					}
					postEffectEntry.effectArgs = eventSettings.postEffectArgs;
					
					if (effectEntry != null)
					{
						postEffectEntry.AddRequirement(new ES_EntryFinishedRequirement(effectEntry));
					}
					// The post effect waits for the main effect and is itself never used as a
					// dependency.
					postEffectEntry.ignoreAsDependency = true;
					postEffectEntry.templateName = powerId + "_" + eventType + "_postEffect";
					entries.Add(postEffectEntry);
				}
			}
		}
	}

	/// <summary>
	/// Returns the one entry the new effect should wait for, or null. Candidates are effect entries
	/// in the turn not flagged ignoreAsDependency, scanned in TurnEntries order, so the first match
	/// wins. Searches go from the closest related event to the power use; for example, an
	/// EffectOngoingEvent first looks for the entry that applied the same effect, then for the
	/// entry of the power that owns it.
	/// </summary>
	private ES_BaseEntry FindDependency(BaseEvent evt, ES_TurnContainer turnContainerContext)
	{
		List<ES_EffectEntry> potentialDependencies = new List<ES_EffectEntry>();

		foreach (ES_BaseEntry entry in turnContainerContext.TurnEntries)
		{
			ES_EffectEntry eetry = entry as ES_EffectEntry;
			if (eetry != null)
			{
				potentialDependencies.Add(eetry);
			}
		}

		List<ES_EffectEntry> dependencies = potentialDependencies.FindAll(o => { return !o.ignoreAsDependency; });

		// A power use waits on nothing.
		if(evt is PowerUsedEvent)
		{
			return null;
		}
		if(evt is EffectAppliedEvent)
		{
			foreach (ES_EffectEntry entry in dependencies)
			{
				if (entry.evt is PowerUsedEvent && (entry.evt as PowerUsedEvent).Power() == (evt as EffectAppliedEvent).Effect().ParentPower())
				{
					return entry;
				}
			}
			return null;
		}
		else if(evt is EffectOngoingEvent)
		{
			foreach (ES_EffectEntry entry in dependencies)
			{
				if (entry.evt is EffectAppliedEvent && (entry.evt as EffectAppliedEvent).Effect() == (evt as EffectOngoingEvent).Effect())
				{
					return entry;
				}
			}
			foreach (ES_EffectEntry entry in dependencies)
			{
				if (entry.evt is PowerUsedEvent && (entry.evt as PowerUsedEvent).Power() == (evt as EffectOngoingEvent).Effect().ParentPower())
				{
					return entry;
				}
			}
			return null;
		}
		else if(evt is EffectModifiedEvent)
		{
			foreach (ES_EffectEntry entry in dependencies)
			{
				if (entry.evt is EffectAppliedEvent && (entry.evt as EffectAppliedEvent).Effect() == (evt as EffectModifiedEvent).Effect())
				{
					return entry;
				}
			}
			foreach (ES_EffectEntry entry in dependencies)
			{
				if (entry.evt is PowerUsedEvent && (entry.evt as PowerUsedEvent).Power() == (evt as EffectModifiedEvent).Effect().ParentPower())
				{
					return entry;
				}
			}
			return null;
		}
		else if(evt is EffectResponseEvent)
		{
			foreach(ES_EffectEntry entry in dependencies)
			{
				if(entry.evt is EffectModifiedEvent && (entry.evt as EffectModifiedEvent).Effect() == (evt as EffectResponseEvent).Effect())
				{
					return entry;
				}
			}
			foreach(ES_EffectEntry entry in dependencies)
			{
				// Exact type match, so subclasses of EffectAppliedEvent are not matched here,
				// unlike the is checks elsewhere.
				if(entry.evt.GetType() == typeof(EffectAppliedEvent) && (entry.evt as EffectAppliedEvent).Effect() == (evt as EffectResponseEvent).Effect())
				{
					return entry;
				}
			}
			foreach(ES_EffectEntry entry in dependencies)
			{
				if(entry.evt is PowerUsedEvent && (entry.evt as PowerUsedEvent).Power() == (evt as EffectResponseEvent).Effect().ParentPower())
				{
					return entry;
				}
			}
			return null;
		}
		else if(evt is EffectRemovedEvent)
		{
			foreach(ES_EffectEntry entry in dependencies)
			{
				if(entry.evt is EffectAppliedEvent && (entry.evt as EffectAppliedEvent).Effect() == (evt as EffectRemovedEvent).Effect())
				{
					return entry;
				}
			}
			foreach (ES_EffectEntry entry in dependencies)
			{
				if (entry.evt is PowerUsedEvent && (entry.evt as PowerUsedEvent).Power() == (evt as EffectRemovedEvent).Effect().ParentPower())
				{
					return entry;
				}
			}
			return null;
		}
		// Any other event type gets no dependency.
		return null;
	}
}
