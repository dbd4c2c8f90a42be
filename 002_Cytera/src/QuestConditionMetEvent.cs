/*
 * Event naming a quest condition type with its arguments; SWQuestService forwards both to
 * ToggleQuestCondition on every quest.
 */
using System;
using UnityEngine;
using Cytera.Core;

public class QuestConditionMetEvent : BaseEvent 
{
	public readonly QuestConditionType Type;
	public readonly object[] Args;

	public QuestConditionMetEvent(QuestConditionType type, params object[] args)
	{
		Type = type;
		Args = args;
	}

    public override bool ExecuteHandler(object obj)
	{
        return ((HandlerPackage<QuestConditionMetEvent>)obj).handler(this);
	}
}
