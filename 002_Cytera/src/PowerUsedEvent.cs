/*
 * Wraps one BasePower, read through Power(); it imports only Cytera.Core and uses no engine types.
 */
using Cytera.Core;

public class PowerUsedEvent : BaseEvent
{
	private BasePower power;

	public PowerUsedEvent(BasePower power)
	{
		this.power = power;
	}

	public BasePower Power()
	{
		return power;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<PowerUsedEvent>)obj).handler(this);
	}
}
