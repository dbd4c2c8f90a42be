/*
 * Announces a widget to the event system while it is enabled, withdraws it when disabled, and
 * reports clicks to the quest service as a widget-interaction condition keyed by uniqueId. Both
 * events are skipped when the event manager is missing.
 */
using Cytera;
using Cytera.Core;
using Cytera.Valrevex.MobileClient;
using UnityEngine;
using BaseLib;

public class AvailableForQuests : InitDependentMonoBehavior
{
	/// <summary>
	/// An empty id suppresses the available and removed events, but clicks still pass it to the
	/// quest service.
	/// </summary>
	public string uniqueId = string.Empty;
	protected override void DoStart()
	{
		ForceNotification();
	}

	void OnEnable()
	{
		ForceNotification();
	}

	void OnDisable()
	{
		ForceRemove();
	}

	void OnClick()
	{
		IQuestService qs = ServiceLocator.GetService<IQuestService>();
		qs.ToggleQuestCondition(QuestConditionType.WidgetInteraction, uniqueId);
	}

	public void ForceNotification()
	{
		if(GameManager.EventManager != null && uniqueId != string.Empty)
		{
			WidgetAvailableEvent e = new WidgetAvailableEvent(gameObject, uniqueId);
			GameManager.EventManager.QueueEvent(e);
		}
	}

	public void ForceRemove()
	{
		if(GameManager.EventManager != null && uniqueId != string.Empty)
		{
			WidgetRemovedEvent e = new WidgetRemovedEvent(uniqueId);
			GameManager.EventManager.QueueEvent(e);
		}
	}
}
