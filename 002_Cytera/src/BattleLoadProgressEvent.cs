/*
 * Immutable event holding a key string plus current and max integers, each set once in the
 * constructor.
 */
using Cytera.Core;
using UnityEngine;

public class BattleLoadProgressEvent : BaseEvent
{
	private readonly string locKey;

	private readonly int current;

	private readonly int max;

	public string LocKey
	{
		get
		{
			return locKey;
		}
	}

	public int Current
	{
		get
		{
			return current;
		}
	}

	public int Max
	{
		get
		{
			return max;
		}
	}

	/// <summary>
	/// No check ties current to max, so a current above max, or a max of zero, passes through
	/// unchanged.
	/// </summary>
	public BattleLoadProgressEvent(string locKey, int current, int max)
	{
		this.locKey = locKey;
		this.current = current;
		this.max = max;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<BattleLoadProgressEvent>)obj).handler(this);
	}
}
