/// <summary>
/// Gives back energy that regenerated over time and restarts the recharge clock from now.
/// </summary>
public class EnergyRechargeTransaction : IPlayerTransaction
{
    private int _amount;

    public EnergyRechargeTransaction(int amount) : base(false)
    {
        _amount = amount;
        AddChange(new ModifyEnergyChange(amount));
        AddChange(new UpdateEnergyTimestampChange());
    }

    protected override string JsonKey()
    {
        return "rechargeEnergy";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["amount"] = _amount;
    }
}
