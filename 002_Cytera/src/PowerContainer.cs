/*
 * Runs a power as setup components followed by an ordered array of queue slots. The filter, tag,
 * source-type and duration components get component indices -1, 0, 1 and 2, and queue slot i gets
 * i + MAGIC_COMP_INDEX; each component receives powerArgs together with its index. A component
 * that returns true pauses the queue until TargetAcquiredEvent resumes it through ContinueQueue.
 * FinishQueue then zeroes the charge, queues PowerUsedEvent and ActionCompleteEvent, and applies
 * the collected effects.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;
using Cytera.LaunchPadFramework;

public class PowerContainer : BasePower
{
	public PCTargetFilter mPCTargetFilter;
	public PCTag mPCTag;
	public PowerComponent mSourceType;
	public PCDuration mPCDuration;
	public PCSelectTarget mFirstPCSelectTarget;
	public int mFirstSelectTargetIndex;

	/// <summary>
	/// Guard the filter, tag and source-type components so each runs at most once per container,
	/// whether a use or a lazy getter reaches it first.
	/// </summary>
	bool mExecutedPCTargetFilter;
	bool mExecutedPCTag;
	bool mExecutedPCSourceType;
	bool mExecutedPCDuration;
	
	public const int COMPONENT_SIZE = 10;
	public const int MAGIC_COMP_INDEX = 3;
	
	public PowerComponent[] components = new PowerComponent[PowerContainer.COMPONENT_SIZE];

	public List<SerializableArg> powerArgs = new List<SerializableArg>();
	
	private bool mPassiveDirty = true;
	private bool mCantMissDirty = true;
	
	/// <summary>
	/// Component index of the next queue slot, offset by MAGIC_COMP_INDEX; 0 means a fresh use that
	/// still needs setup.
	/// </summary>
	private int mCurrentQueueIndex;
	public  bool mWaitingForAction;
	/// <summary>
	/// Receives whatever attributeValue the components write; this class never reads it.
	/// </summary>
	float 	mDummyValue;
	
	private float mSuccessRate = 1.0f;
	/// <summary>
	/// Delay to hand the next EffectAppliedEvent; it grows by mBaseEffectDelay with each one.
	/// </summary>
	private float mNextEffectDelay = 0.0f;
	private float mBaseEffectDelay = 0.0f;
	
	/// <summary>
	/// Computed from the tag component once and then cached; without that component it returns the
	/// field's current value.
	/// </summary>
	public override bool GetPassive()
	{
		if(mPassiveDirty && mPCTag != null)
		{
			mPassive = mPCTag.GetPassive(powerArgs, this, 0);
			mPassiveDirty = false;
		}
		
		return mPassive;
	}
	
	public override bool GetCantMiss()
	{
		if(mCantMissDirty && mPCTag != null)
		{
			mCantMiss = mPCTag.GetCantMiss(powerArgs, this, 0);
			mCantMissDirty = false;
		}
		
		return mCantMiss;
	}
	
	public override List<string> GetPowerTags()
	{
		if(mPowerTags == null)
			ExecutePowerTagComponent();
		
		if(mPowerTags == null)
			mPowerTags = new List<string>();
		
		return mPowerTags;
	}
	
	/// <summary>
	/// Configures the first select-target component, lets it fill validTargets, and returns a copy,
	/// so callers cannot change validTargets through the result.
	/// </summary>
	public override List<GameObject> GetInitialTargets()
	{
		ExecuteFirstSelectTargetValues();
		mFirstPCSelectTarget.SelectTargets(this, true);

		return validTargets.ToList();
	}

	/// <summary>
	/// Applies the filter tags one after another, so all must hold: Wounded keeps wounded cards, -X
	/// drops cards tagged X, and any other tag keeps only cards carrying it. Example: Wounded and
	/// -Undead leave the wounded cards that are not Undead.
	/// </summary>
	public override List<GameObject> FilterTargets(List<GameObject> targetList)
	{
		string fTag;
		foreach(string tag in GetFilterTags())
		{
			fTag = tag;
			if(string.CompareOrdinal(fTag, "Wounded") == 0)
			{
				targetList = targetList.FindAll(CardUtils.IsWounded);
			}
			else if(fTag.StartsWith("-", StringComparison.Ordinal))
			{
				string minusTag = fTag.Substring(1);
				targetList = targetList.FindAll(
					delegate(GameObject obj) 
					{
						return !CardUtils.HasTag(obj, minusTag);
					}
				);
			}
			else
			{
				targetList = targetList.FindAll(
					delegate(GameObject obj) 
					{
						return CardUtils.HasTag(obj, fTag);
					}
				);
			}
		}
		
		return targetList;
	}
	
	public override List<string> GetFilterTags()
	{
		if(mFilterTags == null)
			ExecuteTargetFilterComponent();
		
		if(mFilterTags == null)
			mFilterTags = new List<string>();
		
		return mFilterTags;
	}
	
	void ExecuteQueue()
	{
		if(mCurrentQueueIndex == 0)
		{
			// Set up common component variables.
			ExecuteTargetFilterComponent();
			ExecutePowerTagComponent();
			ExecuteSourceTypeComponent();
			ExecuteDurationComponent();

			mCurrentQueueIndex = MAGIC_COMP_INDEX;
		}
		
		// Resume example: slot 0 returns true and the index becomes 4, so after ContinueQueue the
		// loop restarts at slot 1. The first empty slot, or slot 9, ends the queue.
		for(int i = mCurrentQueueIndex - MAGIC_COMP_INDEX; i < PowerContainer.COMPONENT_SIZE; i++)
		{
			if(components[i] == null || i == 9)
			{
				FinishQueue();
				// Shared component data lasts for a single use.
				mCompSharedData.Clear();
				return;
			}
			
			mWaitingForAction = components[i].Execute(powerArgs, this, ref mDummyValue, i + MAGIC_COMP_INDEX);
			mCurrentQueueIndex = i + MAGIC_COMP_INDEX + 1;
			
			if(mWaitingForAction)
				return;
		}
	}

	private void FinishQueue()
	{
		currentCharge = 0;

		BattleHelper.BattleEventManager.QueueEvent(new PowerUsedEvent(this));

		for(int i=0; i<effects.Count; ++i)
		{
		  AddActiveEffect(effects[i]);
		  CardUtils.ExecuteEffectOn(effects[i].TargetCard(), effects[i]);
		}

		BattleHelper.BattleEventManager.QueueEvent(new ActionCompleteEvent());

		// Resets the boosts, so the next use starts at multiplier 1 and addition 0.
		ResetPowerSourceMultipliers();
		ResetPowerSourceAdditions();
	}
	
	protected override void ContinueQueue()
	{
		// Ignores resume requests when no component is waiting.
		if(!mWaitingForAction)
			return;
		
		mWaitingForAction = false;
		ExecuteQueue();
	}
	
	void ExecuteTargetFilterComponent()
	{
		if(!mExecutedPCTargetFilter && mPCTargetFilter != null)
		{
			mExecutedPCTargetFilter = true;
			mPCTargetFilter.Execute(powerArgs, this, ref mDummyValue, -1);
		}
	}
	
	void ExecutePowerTagComponent()
	{
		if(!mExecutedPCTag && mPCTag != null)
		{
			mExecutedPCTag = true;
			mPCTag.Execute(powerArgs, this, ref mDummyValue, 0);
		}
	}
	
	void ExecuteSourceTypeComponent()
	{
		if(!mExecutedPCSourceType && mSourceType != null)
		{
			mExecutedPCSourceType = true;
			mSourceType.Execute(powerArgs, this, ref mDummyValue, 1);
		}
	}
	
	void ExecuteDurationComponent()
	{
		if(!mExecutedPCDuration && mPCDuration != null)
		{
			mPCDuration.Execute(powerArgs, this, ref mDummyValue, 2);
		}
	}
	
	/// <summary>
	/// Caches the first PCSelectTarget and its component index, then throws if there is none.
	/// </summary>
	void ExecuteFirstSelectTargetValues()
	{
		if( mFirstPCSelectTarget == null )
		{
			for( int i = 0; i < components.Length; i++ )
      		{
		  		PCSelectTarget target = components[i] as PCSelectTarget;

				if( target != null )
		  		{
      		  		mFirstPCSelectTarget = target;
					mFirstSelectTargetIndex = i+MAGIC_COMP_INDEX;
					break;
		  		}
      		}
		}

		if( mFirstPCSelectTarget == null )
		{
			throw new System.ApplicationException("[PowerContainer] Could not find SelectTarget component in Power " + PowerName);
		}

		mFirstPCSelectTarget.SetValues(powerArgs, mFirstSelectTargetIndex);
	}
	
	/// <summary>
	/// Clears per-use state; setup components guarded by their flags do not run again on later
	/// uses.
	/// </summary>
	protected override void Do_ExecutePower()
	{
		mNextEffectDelay = 0.0f;
		effects.Clear();
		targets.targets.Clear();
		requiredTargetCount = 0;
		validTargets.Clear();
		mCurrentQueueIndex = 0;
		
		ExecuteQueue();
	}
	
	/// <summary>
	/// Each EffectAppliedEvent in a use waits one step longer than the last: a base delay of 0.2
	/// gives 0, 0.2, 0.4 and so on until Do_ExecutePower resets the counter.
	/// </summary>
	public override float GetReactionDelayTime(BaseEvent evt)
	{
		if (evt is EffectAppliedEvent)
		{
			float r = mNextEffectDelay;
			mNextEffectDelay += mBaseEffectDelay;
			return r;
		}
		
		if (evt is EffectResponseReflectionEvent)
		{
			return 0.15f;
		}
		
		return base.GetReactionDelayTime(evt);
	}
	
	public override void SetEffectDelay(float delay)
	{
		mBaseEffectDelay = delay;
	}
	
	public override void SetSuccessRate(float successRate)
	{
		mSuccessRate = successRate;
	}
	
	public override float GetSuccessRate()
	{
		return mSuccessRate;
	}

	/// <summary>
	/// Lets each present component set up its arguments in powerArgs using the same indices as at
	/// run time, and returns true when one reports a change.
	/// </summary>
	public bool InitializeInEditor()
	{
		bool dirty = false;
		
		if(mPCTargetFilter != null)
			dirty = dirty || mPCTargetFilter.InitializeInEditor(powerArgs, -1);

		if(mPCTag != null)
			dirty = dirty || mPCTag.InitializeInEditor(powerArgs, 0);
		
		if(mSourceType != null)
			dirty = dirty || mSourceType.InitializeInEditor(powerArgs, 1);

		if(mPCDuration != null)
			dirty = dirty || mPCDuration.InitializeInEditor(powerArgs, 2);

		for(int i = 0; i < components.Length; ++i)
		{
			if(components[i] != null)
				dirty = dirty || components[i].InitializeInEditor(powerArgs, i + MAGIC_COMP_INDEX);
		}

		return dirty;
	}
}
