/// <summary>
/// A HUD banner from the world data (energy or gem sale, menu bar, warning). It shows while its
/// conditions hold; the prototype's type picks the banner class.
/// </summary>
public abstract class BaseHudMessageInstance : IConditionDataSource
{
    protected HudMessagePrototype _prototype;

    private ConditionChecker _conditionChecker;

    protected BaseHudMessageInstance(HudMessagePrototype proto)
    {
        _prototype = proto;

        // Without condition units the banner is always valid and has no end date to count down to.
        if (proto.conditionUnits.Count > 0)
        {
            _conditionChecker = new ConditionChecker(proto.conditionUnits, this);
        }
    }

    /// <summary>
    /// Returns null for a type that names no banner class; the manager skips it.
    /// </summary>
    public static BaseHudMessageInstance CreateMessage(HudMessagePrototype proto)
    {
        switch (proto.type)
        {
            case "EnergySale":
                return new EnergySaleHudMessageInstance(proto);
            case "GemSale":
                return new GemSaleHudMessageInstance(proto);
            case "MenuBar":
                return new MenuBarHudMessageInstance(proto);
            case "Warning":
                return new WarningHudMessageInstance(proto);
            default:
                return null;
        }
    }

    public int Order
    {
        get { return _prototype.order; }
    }

    public ConditionChecker Conditions
    {
        get { return _conditionChecker; }
    }

    public bool IsValid()
    {
        return _conditionChecker == null || _conditionChecker.TestConditions(true, false);
    }

    /// <summary>
    /// The countdown runs to the conditions' end date, so a banner without conditions shows none.
    /// </summary>
    public bool CanShowCountdown()
    {
        return _prototype.showCountdown && _conditionChecker != null;
    }

    public int GetLevel()
    {
        return GameManager.Player.Level;
    }

    public int GetNumberOfUses()
    {
        return 0;
    }
}
