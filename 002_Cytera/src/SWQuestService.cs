using UnityEngine;
using Cytera.Core;
using System;
using System.Collections.Generic;

/// <summary>
/// SW OFQ Quest Service
/// </summary>
public class SWQuestService : MonoBehaviour,IService, IQuestService 
{
	/// <summary>
	/// Gates ToggleQuestCondition. Set only by Activate, which RegisterQuests calls when onboarding
	/// is enabled.
	/// </summary>
	private bool _active = false;
	private bool _inInit = false;
	protected List<Quest> questList = new List<Quest> ();
	public Dictionary<string,GameObject> availableWidgets = new Dictionary<string,GameObject> ();
	
	public void Activate()
	{
		_active = true;
	}
	
	public void Pause()
	{
		_active = false;
	}
	
	public bool InInit()
	{
		return _inInit;
	}
	
	public void RegisterQuests(params Quest[] quests)
	{
		// With the flag off nothing is tracked and the service stays inactive, so every toggle is
		// ignored.
		if (!Configure.GetBool("FEATURE_ENABLE_ONBOARDING", false))
			return;
			
		Activate();
		Player player = GameManager.Player;
		for (int index=0, count=quests.Length; index < count; index++)
		{
			Quest quest = quests[index];
			
			// Added on every registration, so registering the same Quest object twice adds the
			// criterion twice.
			quest.AddAvailableCriteria(QuestConditionType.NoDialogShowing);
		
			// Quests the player already completed are never tracked, and their scripts never run.
			if (! player.QuestManager().IsQuestComplete(quest.Id))
			{				
				questList.Add(quest);
				GameLog.Log("Quest added: " + quest.Id, "ONBOARDING");
				// Brackets the initial check so QuestsIniting conditions can be met only during
				// registration.
				_inInit = true;
				quest.CheckCondition(QuestConditionType.Any);
				_inInit = false;
			}
		}
	}
	
	void Start()
	{
		GameManager.EventManager.AddListener<WidgetAvailableEvent>(this.OnWidgetAvailableEvent);
		GameManager.EventManager.AddListener<WidgetRemovedEvent>(this.OnWidgetRemovedEvent);
		GameManager.EventManager.AddListener<QuestConditionMetEvent>(this.OnQuestConditionMetEvent);
	}
	
	void OnDestroy()
	{
		GameManager.DetachListener<WidgetAvailableEvent>(this.OnWidgetAvailableEvent);
		GameManager.DetachListener<WidgetRemovedEvent>(this.OnWidgetRemovedEvent);
		GameManager.DetachListener<QuestConditionMetEvent>(this.OnQuestConditionMetEvent);
	}

	private bool OnWidgetAvailableEvent(WidgetAvailableEvent evt)
	{
		if (evt.Notifier == null || !evt.Notifier.activeInHierarchy)
		{
			GameLog.Log("Received WidgetAvailableEvent with an inactive gameobject", "ONBOARDING_VERBOSE");
			return false;
		}
		
		// A later widget with the same id replaces the earlier object.
		availableWidgets[evt.UniqueId] = evt.Notifier;
		GameLog.Log(string.Format("Widget available to the quest system: {0}", evt.UniqueId), "ONBOARDING_VERBOSE");
		ToggleQuestCondition(QuestConditionType.WidgetAvailable, evt.UniqueId);
		return false;
	}
	
	private bool OnWidgetRemovedEvent(WidgetRemovedEvent evt)
	{
		availableWidgets.Remove(evt.UniqueId);
		GameLog.Log(string.Format("Widget removed from the quest system: {0}", evt.UniqueId), "ONBOARDING_VERBOSE");
		
		ToggleQuestCondition(QuestConditionType.WidgetRemoved, evt.UniqueId);
		return false;
	}
	
	private bool OnQuestConditionMetEvent(QuestConditionMetEvent evt)
	{
		GameLog.Log("Quest condition met: " + evt.Type + " " +  evt.Args[0], "ONBOARDING");
		ToggleQuestCondition(evt.Type, evt.Args);
		return false;
	}
	
	public void ToggleQuestCondition(QuestConditionType conditionType, params object[] args)
	{
		if (!_active)
		{
			return;
		}
		
		// Completed quests are removed in place, by identity: a script that the check starts may
		// toggle a condition itself and remove the quest first. The index step-back keeps the next
		// quest from being skipped. No QuestComplete toggle is raised here.
		for (int index = 0; index < questList.Count; index++)
		{
			Quest quest = questList[index];
            quest.CheckCondition(conditionType, args);
			if (quest.Complete)
			{
                questList.Remove(quest);
				index--;
			}
		}
	}
	
	/// <summary>
	/// Checks all quests.
	/// </summary>
    private void CheckAllQuests()
    {
		for (int index = 0; index < questList.Count; index++)
		{
			Quest quest = questList[index];
			quest.CheckCondition();
			if (quest.Complete)
			{
                questList.RemoveAt(index);
				index--;
			    // Raises QuestComplete with this quest's id so quests depending on it re-check
			    // immediately.
			    ToggleQuestCondition(QuestConditionType.QuestComplete, quest.Id);
			}
		}
    }
	
	/// <summary>
	/// Gets an available widget by its unique id.
	/// </summary>
	/// <returns><c>null</c> if no widget there.</returns>
	public GameObject GetAvailableWidget(string uniqueId)
	{
		return availableWidgets.ContainsKey(uniqueId) ? availableWidgets[uniqueId] : null;
	}
	
	/// <summary>
	/// Gets specific paperdoll or the first available one.
	/// </summary>
	/// <returns>The available paper doll, or null if not found.</returns>
	/// <param name="slot">Slot.</param>
	public GameObject GetAvailablePaperdoll(int slot = -1)
	{
		// A slot of -1 scans slots 0-4 and returns the first registered one. Slot 2 looks up
		// "__paperDoll2" only.
		if (slot != -1)
		{
			return GetAvailableWidget("__paperDoll"+slot);
		}
		else
		{
			for (int i=0; i<5; i++)
			{
				GameObject obj = GetAvailableWidget("__paperDoll"+i);
				if (obj != null)
					return obj;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Gets specific portrait or the first available one.
	/// </summary>
	/// <returns>The available portrait, or null if not found.</returns>
	/// <param name="slot">Slot.</param>
	public GameObject GetAvailablePortrait(int slot = -1)
	{
		if (slot != -1)
		{
			return GetAvailableWidget("__portrait"+slot);
		}
		else
		{
			for (int i=0; i<5; i++)
			{
				GameObject obj = GetAvailableWidget("__portrait"+i);
				if (obj != null)
					return obj;
			}
		}
		
		return null;
	}
}
