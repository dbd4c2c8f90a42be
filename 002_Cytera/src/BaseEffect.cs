/*
 * Models one battle effect that a power places on a target card, with a lifecycle driven from
 * outside. ApplyEffect moves a fresh effect to ACTIVE, and ReduceDuration with CheckDurations
 * counts turns down to REMOVABLE. TriggerCharge can schedule RemoveNow, which hands the effect to
 * CardUtils.ForceRemoveEffect so that RemoveEffect runs. Subclasses supply behaviour by overriding
 * the Do_ hooks and the three battle event handlers, which stay subscribed from construction until
 * RemoveEffect. Modify and response effects are queued on per-effect lists that callers read and
 * clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;

/// <summary>
/// An effect goes NOT_STARTED, then ACTIVE, then REMOVABLE. It listens to battle events from
/// construction until it is removed.
/// </summary>
[Serializable]
public class BaseEffect
{
	public enum EffectState { NOT_STARTED, ACTIVE, REMOVABLE }
	public enum EffectType { ACTION, RESPONSE }

	/// <summary>
	/// A charge count of -1 means no charge limit, because TriggerCharge only counts down values of
	/// zero or more.
	/// </summary>
	public const int DEFAULT_CHARGES = -1;
	public const float DEFAULT_SUCCESS = 1f;

	public GameObject mVisual;
	public GameObject mPostVisual;

	/// <summary>
	/// With the default -1, an active effect counts as expired on its first CheckDurations, since
	/// only values above zero survive that check.
	/// </summary>
	public int durationRemaining = DEFAULT_CHARGES;
	public int chargesRemaining = DEFAULT_CHARGES;
	public EffectResponseEvent responseEvent = null;

	/// <summary>
	/// At 1 or more, IsSuccessful succeeds without rolling; below that it is a chance per call, so
	/// 0.25 succeeds about one time in four.
	/// </summary>
	private float successRate = DEFAULT_SUCCESS;
	public int mDuration { get; private set; }	
	public string mParentPowerID { get; private set; }
	public GameObject mParentPowerOwner { get; private set; }
	public GameObject mTargetCard { get; private set; }
	public string mTag = string.Empty;
	
	protected EffectState effectState;
	protected BasePower parentPower;  // in some cases, the power is owned by a different object than the card (ie, Summon/Mimic)

	private int priority;
	private int secPriority;
	
	[NonSerialized]
	private List<BaseEffect> modifyEffects = new List<BaseEffect>();
	[NonSerialized]
	private List<BaseEffect> responseEffects = new List<BaseEffect>();

	public PowerComponent.AttributeType mAttribute { get; protected set; }

	public void SetAttribute(PowerComponent.AttributeType attribute)
	{
		mAttribute = attribute;
	}

	/// <summary>
	/// Values of zero or less are ignored and the current duration is kept; a positive value sets
	/// both the full length and the countdown.
	/// </summary>
	public void SetDuration(int duration)
	{
		if (duration > 0)
			mDuration = durationRemaining = duration;
	}
	
	public void SetCharges(int charges)
	{
		chargesRemaining = charges;
	}
	
	public void SetSuccessRate(float rate)
	{
		successRate = rate;
	}
	
	public void SetSecPriority(int priority)
	{
		secPriority = priority;
	}

	/// <summary>
	/// Asks the power for its owner on every call, whereas mParentPowerOwner keeps the owner
	/// captured at construction.
	/// </summary>
	public GameObject ActingCard()
	{
		return parentPower.Owner();
	}
	
	public GameObject TargetCard()
	{
		return mTargetCard;
	}
	
	public int Priority() { return priority; }
	public int SecPriority() { return secPriority; }

	public BasePower ParentPower() { return parentPower; }

	public bool IsActive()
	{
		return effectState == EffectState.ACTIVE;
	}
	
	public bool IsRemovable()
	{
		return effectState == EffectState.REMOVABLE;
	}
	
	public bool IsStartable()
	{
		return effectState == EffectState.NOT_STARTED;
	}
	
	public void ReduceDuration()
	{
		if (IsActive() && durationRemaining > 0)
		{
			durationRemaining--;
		}
	}
	
	/// <summary>
	/// Paired with ReduceDuration: with a duration of 1, one reduction brings it to 0, and this
	/// call then marks the effect REMOVABLE. Inactive effects are left alone.
	/// </summary>
	public void CheckDurations()
	{
		if (IsActive() && durationRemaining <= 0)
		{
			effectState = EffectState.REMOVABLE;
		}
	}
	
	public BaseEffect(BasePower power, GameObject target, int priority = 1)
	{
		// Listeners are attached here and detached when the effect is removed.
		parentPower = power;
		
		mParentPowerID = power.Prototype().id;
		mParentPowerOwner = power.Owner();
		mTargetCard = target;
		this.priority = priority;

		BattleHelper.BattleEventManager.AddListener<EntityKilledEvent>(HandleEntityKilled);
		BattleHelper.BattleEventManager.AddListener<CardDeadEvent>(HandleCardDead);
		BattleHelper.BattleEventManager.AddListener<EffectRemovedEvent>(HandleEffectRemovedEvent);
	}
	
	protected virtual bool HandleEntityKilled (EntityKilledEvent evt)
	{
		return false;
	}

	protected virtual bool HandleCardDead(CardDeadEvent evt)
	{
		return false;
	}
	
	protected virtual bool HandleEffectRemovedEvent(EffectRemovedEvent evt)
	{
		return false;
	}
	
	public List<BaseEffect> ModifyEffects()
	{
		return modifyEffects;
	}
	
	public List<BaseEffect> ResponseEffects()
	{
		return responseEffects;
	}
	
	public void QueueModifyEffect(BaseEffect effect)
	{
		modifyEffects.Add(effect);
	}
	
	public void QueueResponseEffect(BaseEffect effect)
	{
		responseEffects.Add(effect);
	}
	
	public void ClearExtraEffects()
	{
		modifyEffects.Clear();
		responseEffects.Clear();
	}
	
	public void PrepareEffect(BaseEffect effect)
	{
		Do_PrepareEffect(effect);
	}

	public void ApplyEffect()
	{
		// An effect can be applied only once, and only from NOT_STARTED.
		Assert.Test(IsStartable());		
			
		// The state turns ACTIVE before the event is queued and before Do_ApplyEffect runs, so the
		// hook already sees IsActive as true and ModifyEffect calls are accepted.
		effectState = EffectState.ACTIVE;
		BattleHelper.BattleEventManager.QueueEvent(responseEvent != null ? (BaseEvent)responseEvent : new EffectAppliedEvent(this));
		// A preset response event replaces the applied event for this one application and is then
		// cleared.
		responseEvent = null;
		
		Do_ApplyEffect();
	}
	
	/// <summary>
	/// Does not change effectState itself; RemoveNow or CheckDurations sets REMOVABLE. Particle
	/// emitters on both visuals are stopped and the listeners detached before the subclass hook
	/// runs.
	/// </summary>
	public void RemoveEffect()
	{
		BattleHelper.BattleEventManager.QueueEvent(new EffectRemovedEvent(this));
		
		if (mVisual != null)
			BasePower.DisableParticleEmitters(mVisual.transform);
		
		if (mPostVisual != null)
			BasePower.DisableParticleEmitters(mPostVisual.transform);

		BattleHelper.BattleEventManager.DetachListener<EntityKilledEvent>(HandleEntityKilled);
		BattleHelper.BattleEventManager.DetachListener<CardDeadEvent>(HandleCardDead);
		BattleHelper.BattleEventManager.DetachListener<EffectRemovedEvent>(HandleEffectRemovedEvent);

		Do_RemoveEffect();
	}
	
	public void ModifyEffect(BaseEffect effect)
	{
		if (IsActive())
			Do_ModifyEffect(effect);
	}
	
	public void OngoingEffect()
	{
		Do_OngoingEffect();
		// Runs after the subclass hook, so a target brought down by this tick is checked at once.
		CardUtils.CheckRecentDeath(mTargetCard);
	}

	public void SignalModified(BaseEffect modifierEffect)
	{
		BattleHelper.BattleEventManager.QueueEvent(new EffectModifiedEvent(this, modifierEffect));
	}

	protected void TriggerCharge()
	{
		// Negative charges mean unlimited and are never touched. With 2 charges, the first trigger
		// leaves 1 and the second leaves 0 and schedules removal; a count set to 0 reaches -1 on
		// its first trigger and is also scheduled.
		if (chargesRemaining >= 0)
		{
			chargesRemaining--;
			if (chargesRemaining <= 0)
				// Immediate removal may break loops, so wait a frame for that to complete
				Cytera.Core.ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DelayedRemoveEffect());
		}
	}
	
	private IEnumerator DelayedRemoveEffect()
	{
		yield return null;
		RemoveNow();
	}

	protected void RemoveNow()
	{
		// Zeroing the duration and marking REMOVABLE first makes IsActive false from here on, so
		// ReduceDuration and ModifyEffect ignore the effect.
		durationRemaining = 0;
		effectState = BaseEffect.EffectState.REMOVABLE;
		// The effect set's removal calls RemoveEffect, which detaches the listeners.
		CardUtils.ForceRemoveEffect(mTargetCard, this);
	}
	
	protected bool IsSuccessful()
	{
		return successRate >= DEFAULT_SUCCESS || UnityEngine.Random.value < successRate;
	}

	protected virtual void Do_ApplyEffect() {}

	protected virtual void Do_PrepareEffect(BaseEffect effect) {}
	
	protected virtual void Do_RemoveEffect() {}

	protected virtual void Do_ModifyEffect(BaseEffect effect) {}

	protected virtual void Do_OngoingEffect() {}

	public virtual void FlyText(BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
	{
	}

	/// <summary>
	/// Picks the fly-text colour from the sign of delta; zero, the default, gives the neutral
	/// colour.
	/// </summary>
	protected Color GetTextColor(int delta = 0)
	{
		if (delta > 0) return GameConstants.FLYTEXT_POSITIVE_COLOR;
		if (delta < 0) return GameConstants.FLYTEXT_NEGATIVE_COLOR;
		return GameConstants.FLYTEXT_NEUTRAL_COLOR;
	}
}
