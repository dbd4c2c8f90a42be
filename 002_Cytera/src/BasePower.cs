/*
 * Runs a battle power: it holds the power's prototype, owner, charge, tag lists, target lists and
 * tag-dependent source multipliers and additions, and routes battle events to them. Initialize
 * must run before the charge, priority or name calls, because they read the prototype; it also
 * registers the event listeners that Dispose detaches. A use flows from ExecutePower into the
 * subclass's Do_ExecutePower. Selections then arrive as TargetSelectedEvent until enough targets
 * are gathered, and TargetAcquiredEvent resumes the subclass through ContinueQueue. Effects the
 * battle removes are dropped from activeEffects, which also drives the per-owner exclusion list
 * for non-stackable powers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Cytera.Core;
using Cytera.LaunchPadFramework;

[Serializable]
public abstract class BasePower : MonoBehaviour
{
	/// <summary>
	/// Effects built for the current use. Dispose clears it, and PowerContainer clears it at the
	/// start of each use and applies its entries when the use finishes.
	/// </summary>
	protected List<BaseEffect> effects = new List<BaseEffect>();

	protected GameObject owner;
	protected PowerPrototype prototype;
	/// <summary>
	/// Starts at prototype.firstCharge and counts toward prototype.recharge; the power counts as
	/// recharged once it reaches that value.
	/// </summary>
	protected float currentCharge;
	/// <summary>
	/// Set once PowerReadyEvent is queued, so readiness is announced once per charge cycle;
	/// ExecutePower clears it.
	/// </summary>
	protected bool _alreadySignalled;
	protected GameObject suggestedTarget;
	int _duration;
	/// <summary>
	/// Number of selections HandleTargetSelected waits for before it queues TargetAcquiredEvent.
	/// </summary>
	protected int requiredTargetCount;
	protected ArmyType requiredTargetType;
	
	protected PowerComponent.PowerSourceType	mPowerSource;
	/// <summary>
	/// Flat bonuses in three buckets: All applies to every target, WithTag only to targets carrying
	/// a power tag, and WithoutTag only to the rest. They start at zero.
	/// </summary>
	protected float 							mPowerSourceAddition;
	protected float 							mPowerSourceAdditionWithTag;
	protected float								mPowerSourceAdditionWithoutTag;
	protected int								mPowerRange = 0;
	protected TargetingAI						mAIOverride = TargetingAI.Default;
	/// <summary>
	/// Makes Initialize take effect only on its first call.
	/// </summary>
	bool 										mInitialized = false;

	protected List<string>						mPowerTags;
	protected List<string>						mFilterTags;
	protected string							mPowerSourceTag;
	protected bool 								mPassive = false;
	protected bool								mCantMiss = false;
	
	// Special targeting logic for melee and ranged attacks
	protected TargetList targets = new TargetList();
	/// <summary>
	/// Neighbours gathered by AddTargetsInRange; a card next to two original targets appears here
	/// twice.
	/// </summary>
	public List<GameObject> rangeTargets = new List<GameObject>();
	
	public List<BaseEffect> activeEffects = new List<BaseEffect>();
	protected List<GameObject> validTargets = new List<GameObject>();
	/// <summary>
	/// For non-stackable powers, holds the owners of the parent powers of active effects; see
	/// AddActiveEffect.
	/// </summary>
	protected List<GameObject> excludedTargets = new List<GameObject>();
	
	/// <summary>
	/// Same three buckets as the additions, but multiplicative, so each starts at 1.
	/// </summary>
	protected float							mPowerSourceMultiplier 			= 1.0f;
	protected float							mPowerSourceMultiplierWithTag 	= 1.0f;
	protected float							mPowerSourceMultiplierWithoutTag = 1.0f;

	/// <summary>
	/// Combined with the Attacker's enable state in IsAvailable; HandlePowerUsed sets it back to
	/// true.
	/// </summary>
	protected bool isAvailable = true;
	
	public BasePower()
	{
	}
	
	protected BasePower(PowerPrototype prototype, GameObject owner)
	{
		Initialize(prototype, owner);
	}
	
	public int Duration { get { return this._duration; } set { _duration = value; } }
	public void SetRange(int range) { mPowerRange = range; }
	public void SetAIOverride(TargetingAI aiOverride) { mAIOverride = aiOverride; }
	public TargetingAI GetTargetingOverride() { return mAIOverride; }
	
	public abstract bool GetPassive();
	public abstract bool GetCantMiss();
	public abstract List<string> GetPowerTags();
	public abstract List<string> GetFilterTags();
	
	protected abstract void Do_ExecutePower();
	protected abstract void ContinueQueue();
	
	public abstract List<GameObject> GetInitialTargets();
	public abstract List<GameObject> FilterTargets(List<GameObject> targetList);
	
	/// <summary>
	/// Spreads each original target to living neighbours within mPowerRange squad slots of the same
	/// squad. Example: with range 1, a target in slot 2 checks slots 1 and 3, and a target in slot
	/// 0 checks only slot 1 because slot -1 is out of bounds.
	/// </summary>
	public void AddTargetsInRange()
	{
		if(mPowerRange <= 0)
			return;
		for(int i = 0; i < targets.targets.Count; ++i)
		{
			int squadSlot = CardUtils.SquadSlot(targets.targets[i]._target);
			// Only original targets spread. Neighbours are added with isOriginalTarget false, so
			// they never spread further.
			if(!targets.targets[i]._isOriginalTarget)
				continue;
			
			for(int slot = squadSlot - mPowerRange; slot <= squadSlot + mPowerRange; ++slot)
			{
				if( slot < 0 || slot >= BattleConstants.MAX_SQUAD_SIZE || slot == squadSlot )
				    continue;

				GameObject targetInRange = SquadUtils.GetCardAt(CardUtils.Squad(targets.targets[i]._target), slot);
				if(targetInRange != null && 
				   CardUtils.IsAlive(targetInRange) && 
				   !targets.Contains(targetInRange) )
				{
					rangeTargets.Add(targetInRange);
				}
			}
		}
		GameLog.Log("there are " + rangeTargets.Count + " targets in ranged attack", "POWERS");
		// This second Contains check keeps a duplicated neighbour out of targets. Adding after the
		// scan keeps the outer loop's count fixed while it runs.
		for(int j = 0; j < rangeTargets.Count; ++j)
		{
			if(!targets.Contains(rangeTargets[j]))
				targets.Add(rangeTargets[j]);
		}
	}

	/// <summary>
	/// Ignores null, empty and duplicate tags; the list is created on first use.
	/// </summary>
	public void AddPowerTag(string tag)
	{
		if(mPowerTags == null)
			mPowerTags = new List<string>();
		
		if(!string.IsNullOrEmpty(tag) && !mPowerTags.Contains(tag))
			mPowerTags.Add(tag);
	}
	
	public void AddFilterTag(string tag)
	{
		if(mFilterTags == null)
			mFilterTags = new List<string>();
		
		if(!string.IsNullOrEmpty(tag) && !mFilterTags.Contains(tag))
			mFilterTags.Add(tag);
	}
	
	
	public void SetPowerSource(PowerComponent.PowerSourceType source, string sourceTag)
	{
		mPowerSource = source;
		mPowerSourceTag = sourceTag;
	}
	
	public PowerComponent.PowerSourceType GetPowerSource()
	{
		return mPowerSource;
	}
	
	public string GetPowerSourceTag()
	{
		return mPowerSourceTag;
	}
	
	/// <summary>
	/// Multiplies into a single bucket, so repeated calls compound: two TagOnly calls with 1.5 give
	/// 2.25. Values outside the three cases are ignored.
	/// </summary>
	public void AddPowerSourceMultiplier(float amount, PowerComponent.EnemyClass tag)
	{
		switch(tag)
		{
		case PowerComponent.EnemyClass.All: 		mPowerSourceMultiplier *= amount;
			break;
		case PowerComponent.EnemyClass.AllButTag: 	mPowerSourceMultiplierWithoutTag *= amount;
			break;
		case PowerComponent.EnemyClass.TagOnly: 	mPowerSourceMultiplierWithTag *= amount;
			break;
		}
	}
	
	public void AddPowerSourceAddition(float amount, PowerComponent.EnemyClass tag)
	{
		switch(tag)
		{
		case PowerComponent.EnemyClass.All: 		mPowerSourceAddition += amount;
			break;
		case PowerComponent.EnemyClass.AllButTag: 	mPowerSourceAdditionWithoutTag += amount;
			break;
		case PowerComponent.EnemyClass.TagOnly: 	mPowerSourceAdditionWithTag += amount;
			break;
		}
	}
	
	/// <summary>
	/// TagOnly and AllButTag combine the All bucket with their own, and All multiplies all three.
	/// Example: All ×2 with TagOnly ×1.5 gives 3.0 for TagOnly and 2.0 for AllButTag.
	/// </summary>
	public float GetPowerSourceMultiplier(PowerComponent.EnemyClass tag)
	{
		switch(tag)
		{
		case PowerComponent.EnemyClass.All: 		return mPowerSourceMultiplier * mPowerSourceMultiplierWithTag * mPowerSourceMultiplierWithoutTag;
		case PowerComponent.EnemyClass.TagOnly: 	return mPowerSourceMultiplier * mPowerSourceMultiplierWithTag;
		case PowerComponent.EnemyClass.AllButTag: 	return mPowerSourceMultiplier * mPowerSourceMultiplierWithoutTag;
		}
		return mPowerSourceMultiplier;
	}
	
	/// <summary>
	/// A target counts as tagged when it carries any of mPowerTags; that picks the TagOnly or the
	/// AllButTag combination.
	/// </summary>
	public float GetPowerSourceMultiplier(GameObject target)
	{
		bool hasAnyTags = CardUtils.HasAnyTag(target, mPowerTags);	
		if(hasAnyTags)
		{
			return GetPowerSourceMultiplier(PowerComponent.EnemyClass.TagOnly);
		}
		return GetPowerSourceMultiplier(PowerComponent.EnemyClass.AllButTag);
	}
	
	/// <summary>
	/// Makes the same choice as the multiplier. With All +5 and TagOnly +3, a tagged target gets 8
	/// and an untagged one gets 5.
	/// </summary>
	public float GetPowerSourceAddition(GameObject target)
	{
		bool hasAnyTags = CardUtils.HasAnyTag(target, mPowerTags);	
		if(hasAnyTags)
		{
			return GetPowerSourceAddition(PowerComponent.EnemyClass.TagOnly);
		}
		return GetPowerSourceAddition(PowerComponent.EnemyClass.AllButTag);
	}
	
	/// <summary>
	/// PowerContainer calls this after each finished use, so boosts do not carry into the next one.
	/// </summary>
	public void ResetPowerSourceMultipliers()
	{
		mPowerSourceMultiplier = mPowerSourceMultiplierWithoutTag = mPowerSourceMultiplierWithTag = 1.0f;
	}
	
	public void ResetPowerSourceAdditions()
	{
		mPowerSourceAddition = mPowerSourceAdditionWithoutTag = mPowerSourceAdditionWithTag = 0.0f;
	}
	
	/// <summary>
	/// Sums the buckets the same way the multiplier getter multiplies them; any other value gets
	/// the All bucket alone.
	/// </summary>
	public float GetPowerSourceAddition(PowerComponent.EnemyClass tag)
	{
		switch(tag)
		{
		case PowerComponent.EnemyClass.All: 		return mPowerSourceAddition + mPowerSourceAdditionWithTag + mPowerSourceAdditionWithoutTag;
		case PowerComponent.EnemyClass.TagOnly: 	return mPowerSourceAddition + mPowerSourceAdditionWithTag;
		case PowerComponent.EnemyClass.AllButTag: 	return mPowerSourceAddition + mPowerSourceAdditionWithoutTag;
		}
		return mPowerSourceAddition;
	}

	/// <summary>
	/// Only the first call takes effect, so later calls with another prototype or owner are
	/// ignored. The prototype must be non-null because firstCharge is read from it.
	/// </summary>
	public void Initialize(PowerPrototype prototype, GameObject owner)
	{
		if(mInitialized)
			return;
		
		this.prototype = prototype;
		this.owner = owner;
		this.currentCharge = prototype.firstCharge;
		
		// These listeners stay registered until Dispose detaches them.
		BattleHelper.BattleEventManager.AddListener<EffectRemovedEvent>(HandleEffectRemoved);
		BattleHelper.BattleEventManager.AddListener<PowerUsedEvent>(HandlePowerUsed);
		BattleHelper.BattleEventManager.AddListener<CancellPowerEvent>(HandlePowerCancelled);
		
		mInitialized = true;
	}

	/// <summary>
	/// Empties every target and effect list and detaches the three listeners that Initialize added.
	/// </summary>
	public void Dispose()
	{
		effects.Clear();
		activeEffects.Clear();
		targets.targets.Clear();
		validTargets.Clear();
		excludedTargets.Clear();
	
		BattleHelper.BattleEventManager.DetachListener<EffectRemovedEvent>(HandleEffectRemoved);
		BattleHelper.BattleEventManager.DetachListener<PowerUsedEvent>(HandlePowerUsed);
		BattleHelper.BattleEventManager.DetachListener<CancellPowerEvent>(HandlePowerCancelled);
	}
	
	public GameObject Owner()
	{
		return owner;
	}
	
	public GameObject SuggestedTarget()
	{
		return suggestedTarget;
	}
	
	public List<GameObject> ValidTargets()
	{
		return validTargets;
	}
	
	public PowerPrototype Prototype()
	{
		return prototype;
	}
	
	public int Priority()
	{
		GameLog.Log("mInitialized is " + mInitialized, "POWERS");
		return prototype.priority;
	}
	
	public List<GameObject> ExcludedTargets()
	{
		return excludedTargets;
	}
	
	public TargetList Targets()
	{
		return targets;
	}
	
	public List<BaseEffect> Effects()
	{
		return effects;
	}
	
	public string PowerName
	{
		get
		{
			return GameManager.TextManager.GetText(prototype.powerName, true);
		}
	}
	
	public string GetPowerID()
	{
		return prototype.id;
	}
	
	/// <summary>
	/// Needs an Attacker component on the owner. Both this power's own flag and the attacker's
	/// enable state must allow the power.
	/// </summary>
	public bool IsAvailable()
	{
		return isAvailable && owner.GetComponent<Attacker>().IsPowerEnabled(this);
	}

	/// <summary>
	/// Unlike IsAvailable, this ignores isAvailable and checks only the enable state and the
	/// charge.
	/// </summary>
	public bool IsRecharged()
	{
		return owner.GetComponent<Attacker>().IsPowerEnabled(this) && 
			currentCharge >= prototype.recharge;
	}
	
	public float GetCurrentCharge()
	{
		return currentCharge;
	}

	/// <summary>
	/// Tops the charge up to the recharge threshold; a charge already above it is left unchanged.
	/// </summary>
	public void RechargePower()
	{
		if(currentCharge < prototype.recharge)
			currentCharge = prototype.recharge;
	}

	/// <summary>
	/// Adds the attacker's rate only while the charge is below the threshold, so the last step can
	/// overshoot. Example: recharge 5 and rate 2 starting from 0 go 2, 4, 6; after that, calls
	/// return false and queue nothing.
	/// </summary>
	public bool ChargePower()
	{
		bool changed = false;
		
		if(currentCharge < prototype.recharge)
		{
			currentCharge += owner.GetComponent<Attacker>().GetRechargeRate();
			BattleHelper.BattleEventManager.QueueEvent(new PowerChargeEvent(this));
			changed = true;
		}
		
		return changed;
	}
	
	/// <summary>
	/// Powers with a recharge of 0 never signal. Example: with recharge 5 and charge 6, the first
	/// call queues PowerReadyEvent, and later calls stay quiet until ExecutePower resets the flag.
	/// </summary>
	public void SignalIfReady()
	{
		if(prototype.recharge > 0 && IsRecharged() && !_alreadySignalled)
		{
			GameLog.Log("[Power Ready] " + prototype.powerName + " ready for " + CardUtils.GetName(owner), "EVENTS");
			BattleHelper.BattleEventManager.QueueEvent(new PowerReadyEvent(this));
			_alreadySignalled = true;
		}
	}
	
	/// <summary>
	/// Clears the ready flag before the subclass runs, so the next recharge cycle can signal again.
	/// </summary>
	public void ExecutePower(GameObject target = null)
	{
		this.suggestedTarget = target;
	
		_alreadySignalled = false;
		Do_ExecutePower();
	}
	
	/// <summary>
	/// The use of any other power makes this one available again; this power's own use leaves the
	/// flag unchanged.
	/// </summary>
	protected bool HandlePowerUsed(PowerUsedEvent evt)
	{
		if(!isAvailable && evt.Power() != this)
		{
			isAvailable = true;
		}
		return false;
	}
	
	/// <summary>
	/// Keeps activeEffects and excludedTargets in step with effects that the battle removes.
	/// </summary>
	protected bool HandleEffectRemoved(EffectRemovedEvent evt)
	{
		if(evt.Effect().ParentPower() == this)
		{
			RemoveActiveEffect(evt.Effect());
		}
		return false;
	}

	/// <summary>
	/// Stores each selection as an original target. When the list reaches requiredTargetCount, the
	/// handler detaches itself and queues TargetAcquiredEvent for the owner: with a count of 2, the
	/// first selection only stores and the second completes.
	/// </summary>
	public bool HandleTargetSelected(TargetSelectedEvent evt)
	{
		GameObject target = evt.GetTargetCard();
		GameLog.Log("[TargetSelected] " + prototype.powerName + " received target " + CardUtils.GetName(target), "BATTLE");
		targets.Add( target, true );

		if(targets.targets.Count >= requiredTargetCount)
		{
			BattleHelper.BattleEventManager.DetachListener<TargetSelectedEvent>(HandleTargetSelected);
			BattleHelper.BattleEventManager.QueueEvent(new TargetAcquiredEvent(Owner()));
		}
		return false;
	}

	/// <summary>
	/// Detaches before resuming, so each acquisition continues the subclass's queue once.
	/// </summary>
	public bool HandleTargetAcquired(TargetAcquiredEvent evt)
	{
		BattleHelper.BattleEventManager.DetachListener<TargetAcquiredEvent>(HandleTargetAcquired);
		ContinueQueue();
		return false;
	}

	/// <summary>
	/// Drops both selection listeners, so a cancelled use stops collecting targets and is not
	/// resumed.
	/// </summary>
	public bool HandlePowerCancelled(CancellPowerEvent evt)
	{
		BattleHelper.BattleEventManager.DetachListener<TargetAcquiredEvent>(HandleTargetAcquired);
		BattleHelper.BattleEventManager.DetachListener<TargetSelectedEvent>(HandleTargetSelected);

		return false;
	}
	
	/// <summary>
	/// Parents a status-application effect's object under a StatusEffects node of the target's
	/// portrait or paper doll, creating the node if it is missing. Effects whose name lacks
	/// StatusApplied return false at once.
	/// </summary>
	public bool RegisterAnyStatusEffects(AbstractEventEffect effect, GameObject owner, GameObject target, List<SerializableArg> effectArgs)
	{
		bool found = false;

		if(!effect.name.Contains("StatusApplied"))
		{
			return false;
		}

		GameObject targetCard = target;

		// ParticleToggle effects with arguments can choose which card actually receives the
		// visual.
		if( effect is ParticleToggle && effectArgs != null )
		{
			targetCard = (effect as ParticleToggle).GetAppliedCard(effectArgs, owner, target);
		}

		PortraitContainerHandler pch = CardUtils.GetPortraitContainerHandler(targetCard);
		// A card without a portrait container falls back to the first child of its paper doll
		// instance, which needs a DollLink.
		Transform parent = (pch != null) 
						? pch.transform
						: targetCard.GetComponent<DollLink>().PaperDollInstance.transform.GetChild(0);
		Transform visualsObject;

		Transform statusRoot = parent.Find( "StatusEffects" );

		if( statusRoot == null )
		{
			statusRoot = (new GameObject( "StatusEffects" )).transform;
			statusRoot.transform.parent        = parent;
			statusRoot.transform.localPosition = Vector3.zero;
			statusRoot.transform.localScale    = Vector3.one;
		}

  		// The visual attaches to every active effect that shares the parent power, attribute and
  		// target and still has duration left. It fills mVisual first, then mPostVisual, and skips
  		// an effect whose two slots are both set. Matching uses the passed target, not the
  		// redirected card.
  		for(int i = 0; i < activeEffects.Count; ++i)
  		{
    		if( effect.mParentPower == activeEffects[i].ParentPower() && 
				effect.mAttribute == activeEffects[i].mAttribute && 
				target == activeEffects[i].mTargetCard && 
				activeEffects[i].mDuration > 0 )
    		{
    	  		if( activeEffects[i].mVisual == null )
      	  		{
	    	  		activeEffects[i].mVisual = effect.gameObject;
					visualsObject = activeEffects[i].mVisual.transform;
		  		}
	      		else if( activeEffects[i].mPostVisual == null )
      	  		{
      		  		activeEffects[i].mPostVisual = effect.gameObject;
					visualsObject = activeEffects[i].mPostVisual.transform;
      	  		}
				else
				{
					visualsObject = null;
				}

				if( visualsObject != null )
				{
					visualsObject.transform.parent = statusRoot;
        	  		visualsObject.transform.localPosition = Vector3.zero;
    				// Hero cards scale the visual by 562; all other cards use 1.
    				visualsObject.transform.localScale = Vector3.one * ( CardUtils.GetArmyType(targetCard) == ArmyType.hero ? 562.0f : 1.0f );

					found = true;
				}
    	  	}
  		}

		return found;
	}
	
	/// <summary>
	/// For non-stackable prototypes, the parent power's owner joins excludedTargets only once,
	/// however many of its effects are active.
	/// </summary>
	public void AddActiveEffect(BaseEffect effect)
	{
		activeEffects.Add(effect);
		
		if(!prototype.stackable && !excludedTargets.Contains(effect.ParentPower().Owner()))
			excludedTargets.Add(effect.ParentPower().Owner());
	}
	
	/// <summary>
	/// Turns off emission on every legacy emitter and particle system under root; particles already
	/// alive are left to finish.
	/// </summary>
	public static void DisableParticleEmitters(Transform root)
	{
		ParticleEmitter [] emitters = root.GetComponentsInChildren<ParticleEmitter>();
		for(int i = 0; i < emitters.Length; ++i)
		{
			emitters[i].emit = false;
		}

		ParticleSystem [] particles = root.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < particles.Length; ++i)
		{
			particles[i].enableEmission = false;
		}
	}
	
	/// <summary>
	/// List.Remove drops only the first matching entry from each list.
	/// </summary>
	public void RemoveActiveEffect(BaseEffect effect)
	{
		activeEffects.Remove(effect);
		
		if(!prototype.stackable)
			excludedTargets.Remove(effect.ParentPower().Owner());
	}
	
	/// <summary>
	/// Delegates to GetInitialTargets; in PowerContainer that runs the first target-selection
	/// component and throws when none exists.
	/// </summary>
	public bool HasValidTargets()
	{
		return GetInitialTargets().Count > 0;
	}
	
	/// <summary>
	/// Starts from the acting squad's living members and narrows them in order: power tags, then
	/// the subclass filters, then removal of the owner unless includeOwner is set.
	/// requiredTargetType takes the acting squad's army type.
	/// </summary>
	public void RequireAnyAttacker( int count, bool onlyTagged, bool includeFilters, bool includeOwner )
	{
		GameObject attackingSquad = BattleManager.Instance.GetActingSquad();
		requiredTargetCount = count;
		requiredTargetType = SquadUtils.GetArmyType(attackingSquad);
		validTargets = SquadUtils.GetLivingMembers(attackingSquad);

		if( onlyTagged )
		{
    		validTargets = validTargets.FindAll(
				delegate(GameObject obj) 
				{
		    		return CardUtils.HasAnyTag(obj, mPowerTags);
				}
			);
  		}

		if( includeFilters )
		{
    		validTargets = FilterTargets(validTargets);
  		}

		if( !includeOwner )
		{
    		validTargets.Remove(owner);
  		}
	}
	
	/// <summary>
	/// Works like RequireAnyAttacker but on the defending squad, and has no owner-removal step.
	/// </summary>
	public void RequireAnyDefender( int count, bool onlyTagged, bool includeFilters )
	{
		GameObject defendingSquad = BattleManager.Instance.GetDefendingSquad();
		requiredTargetCount = count;
		requiredTargetType = SquadUtils.GetArmyType(defendingSquad);
		validTargets = SquadUtils.GetLivingMembers(defendingSquad);

		if( onlyTagged )
		{
    		validTargets = validTargets.FindAll(
				delegate(GameObject obj) 
				{
		    		return CardUtils.HasAnyTag(obj, mPowerTags);
				}
			);
  		}

		if( includeFilters )
		{
    		validTargets = FilterTargets(validTargets);
  		}
	}
	
	public virtual float GetReactionDelayTime(BaseEvent evt)
	{
		return 0.0f;
	}
	
	public virtual void SetEffectDelay(float delay)
	{
	}
	
	public virtual void SetSuccessRate(float successRate)
	{
	}
	
	public virtual float GetSuccessRate()
	{
		return 1.0f;
	}

	/// <summary>
	/// Data that components share during one use, keyed by name; PowerContainer clears it when its
	/// queue finishes.
	/// </summary>
	protected Dictionary<string, ComponentSharedData> mCompSharedData = new Dictionary<string, ComponentSharedData>();
	
	public class ComponentSharedData
	{

	}
	
	/// <summary>
	/// Returns null for an unknown name.
	/// </summary>
	public ComponentSharedData GetSharedCompData(string dataName)
	{
		if(mCompSharedData.ContainsKey(dataName))
			return mCompSharedData[dataName];
	
		return null;
	}

	/// <summary>
	/// Replaces any existing entry under the same name.
	/// </summary>
	public void AddSharedCompData(string dataName, ComponentSharedData data)
	{
		mCompSharedData[dataName] = data;
	}
	
	/// <summary>
	/// _isOriginalTarget marks selected targets, as opposed to those added by range spreading.
	/// </summary>
	public class TargetEntry
	{
		public TargetEntry(GameObject obj, bool isOriginalTarget)
		{
			_target = obj;
			_isOriginalTarget = isOriginalTarget;
		}
			
		public GameObject _target;
		public bool _isOriginalTarget;
	}

	public class TargetList
	{
		public List<TargetEntry> targets = new List<TargetEntry>();
		
		/// <summary>
		/// Compares references, so a destroyed Unity object still matches its own entry.
		/// </summary>
		public bool Contains( GameObject obj )
		{
			foreach( TargetEntry entry in targets )
			{
				if( object.ReferenceEquals(obj, entry._target) )
				{
					return true;
				}
			}
			return false;
		}
	
		/// <summary>
		/// Allows duplicates; callers check Contains first.
		/// </summary>
		public void Add(GameObject obj, bool isOriginalTarget = false)
		{
			targets.Add(new TargetEntry(obj, isOriginalTarget));
		}
	}

	/// <summary>
	/// Builds localisation keys, for example POWERTAG_FIRE from fire.
	/// </summary>
	public static string GetPowerTagLocKey(string powerTag)
	{
		return string.Format("POWERTAG_{0}", powerTag.ToUpper() );
	}
}
