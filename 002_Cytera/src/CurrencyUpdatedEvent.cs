using Cytera.Core;

/// <summary>
/// Sent for every change of a currency, with the delta applied.
/// </summary>
public class CurrencyUpdatedEvent : BaseEvent
{
    public CurrencyUpdatedEvent(CurrencyType currencyType, int delta)
    {
        CurrencyType = currencyType;
        Delta = delta;
    }

    public CurrencyType CurrencyType { get; private set; }

    public int Delta { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<CurrencyUpdatedEvent>)obj).handler(this);
    }
}
