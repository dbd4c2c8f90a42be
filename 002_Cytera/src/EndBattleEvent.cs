/*
 * Carries a float delay, 0.75 when no argument is given; zero or negative values are stored as
 * given.
 */
using Cytera.Core;
using UnityEngine;

public class EndBattleEvent : BaseEvent
{
	private float _delay;

	public float Delay
	{
		get
		{
			return _delay;
		}
	}

	public EndBattleEvent(float delay = 0.75f)
	{
		_delay = delay;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EndBattleEvent>)obj).handler(this);
	}
}
