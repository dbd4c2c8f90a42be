using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;

/// <summary>
/// Quest
/// </summary>
public class Quest
{
	public readonly string Id;
	public readonly string GroupId;

	public IQuestScript onAvailable;
	public IQuestScript onComplete;

	protected bool available;
	protected bool complete;

	protected List<QuestCondition> availableCriteria = new List<QuestCondition>();
	protected List<QuestCondition> completeCriteria = new List<QuestCondition>();

	/// <summary>
	/// initializes a new quest with the given id and group.
	/// </summary>
	public Quest(string id, string groupId = null)
	{
		Id = id;
		GroupId = groupId;
	}

	/// <summary>
	/// Adds an available criterion to a quest.
	/// </summary>
	public void AddAvailableCriteria(QuestConditionType conditionType, params object[] args)
	{
		QuestCondition cond = new QuestCondition(conditionType);
		cond.args = args;
		availableCriteria.Add(cond);
	}

	/// <summary>
	/// Adds a complete criterion to a quest.
	/// </summary>
	public void AddCompleteCriteria(QuestConditionType conditionType, params object[] args)
	{
		QuestCondition cond = new QuestCondition(conditionType);
		cond.args = args;
		completeCriteria.Add(cond);
	}

	/// <summary>
	/// Gets whether this quest is available
	/// </summary>
	public bool Available
	{
		get { return available; }
	}

	/// <summary>
	/// Gets whether this quest is marked complete
	/// </summary>
	public bool Complete
	{
		get { return complete; }
	}

	/// <summary>
	/// Checks the conditions. If the available conditions are completed, the quest is established and will become eligible
	/// for completion.
	/// </summary>
	public void CheckCondition(QuestConditionType checkType = QuestConditionType.Any, params object[] checkArgs)
	{
		// If this quest is complete, there's nothing to do.
		if (Complete)
			return;

		// Both flags latch. Once available, the availability criteria are never re-checked. A
		// complete quest returns at the top.
		bool running = false;
		bool finished = false;

		// if the quest has not been made available, check this first and focus on this until it is satisfied
		if (!Available)
		{
			bool nowAvailable = true;
			for(int i = 0, count = availableCriteria.Count; i < count; i++)
			{
				QuestCondition cond = availableCriteria[i];
				// Only conditions of the checked type and LogicalOr groups receive the event args.
				// The rest re-evaluate from current state with no args.
				if(cond.Type == QuestConditionType.LogicalOr || checkType == cond.Type)
					cond.Check(checkType, checkArgs);
				else
					cond.Check();
				
				GameLog.Log(String.Format("[Quest.CheckCondition] Checking Available: Quest {0}, condition {1} ({2}) is {3}", Id, i, cond.Type, cond.Met), "ONBOARDING_VERBOSE");
				// Stops at the first unmet criterion, so later criteria keep their last Met value
				// until reached.
				nowAvailable &= cond.Met;
				if(nowAvailable == false)
					break;
			}

			// True only on the call where availability flips from false to true.
			running = !available && nowAvailable;
			available = nowAvailable;
		}

		// is this quest available? check the complete criteria
		if (Available)
		{
			bool nowComplete = true;
			for (int i = 0, count = completeCriteria.Count; i < count; i++)
			{
				QuestCondition cond = completeCriteria[i];
				// Check ignores calls whose type differs from the condition's own (except
				// LogicalOr), so unrelated events leave Met unchanged.
				cond.Check(checkType, checkArgs);
				nowComplete &= cond.Met;
				GameLog.Log(String.Format("[Quest.CheckCondition] Checking Complete: Quest {0}, condition {1} ({2}) is {3}", Id, i, cond.Type, cond.Met), "ONBOARDING_VERBOSE");
				if (nowComplete == false)
					break;
			}

			// did this quest just complete?
			finished = !complete && nowComplete;
			complete = nowComplete;
		}

		if (running)
		{
			GameLog.Log("*** Quest became available: " + Id, "ONBOARDING");
			GameAnalytics.LogOnboardingEvent("start", Id);
			// If the quest becomes available and complete in the same call, onAvailable is never
			// started.
			if (onAvailable != null && !finished)
			{	
				ICoroutineService service = ServiceLocator.GetService<ICoroutineService>();			
				service.ProcessWork(onAvailable.Execute());
			}
		}
		
		if (finished)
		{
			GameLog.Log("*** Quest completed: " + Id, "ONBOARDING");
						
			// Clears whatever onAvailable left registered on the glass pane before onComplete
			// runs.
			GameManager.GlassPaneManager.GarbageCollect(onAvailable);
			GameAnalytics.LogOnboardingEvent("complete", Id);
			GameManager.TransactionManager.QueueTransaction(new MarkQuestCompleteTransaction(this));
			if (onComplete != null)
			{
				ICoroutineService service = ServiceLocator.GetService<ICoroutineService>();
				service.ProcessWork(new GarbageCollectingScriptRunner(onComplete).Execute());
			}
		}
	}

	/// <summary>
	/// Steps the script's iterator by hand and passes each yielded value through, then cleans up
	/// the script's glass-pane state once it finishes.
	/// </summary>
	private class GarbageCollectingScriptRunner
	{
		private readonly IQuestScript script;

		public GarbageCollectingScriptRunner(IQuestScript script)
		{
			this.script = script;
		}

		public IEnumerator Execute()
		{
			var ie = script.Execute();
			while (ie.MoveNext())
			{
				yield return ie.Current;
			}
			GameManager.GlassPaneManager.GarbageCollect(script);
		}
	}
}
