using Cytera.Core;
using UnityEngine;

public class EffectResponseReflectionEvent : EffectResponseEvent
{
	public const float REFLECT_DELAY_SECS = 0.15f;

	private bool mMissed;

	public EffectResponseReflectionEvent(BaseEffect effect)
		: base(effect)
	{
	}

	public bool IsMissed()
	{
		return mMissed;
	}

	public void SetMiss(bool state = true)
	{
		mMissed = state;
	}

	/// <summary>
	/// Returns "Reflection" while mMissed is false, which is the default, and "Deflection" while it
	/// is true.
	/// </summary>
	public override string GetSequencerName()
	{
		return (!mMissed) ? "Reflection" : "Deflection";
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EffectResponseReflectionEvent>)obj).handler(this);
	}
}
