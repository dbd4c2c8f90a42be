/*
 * Carries the AbstractBattleState instance to switch to; the event stores the reference without
 * validation, so a null state reaches handlers unchanged.
 */
using Cytera.Core;
using UnityEngine;

public class ChangeBattleStateEvent : BaseEvent
{
	private AbstractBattleState _battleState;

	public AbstractBattleState BattleState
	{
		get
		{
			return _battleState;
		}
	}

	public ChangeBattleStateEvent(AbstractBattleState newState)
	{
		_battleState = newState;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<ChangeBattleStateEvent>)obj).handler(this);
	}
}
