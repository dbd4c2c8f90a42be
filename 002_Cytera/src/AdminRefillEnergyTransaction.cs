/// <summary>
/// Admin transaction that adds the player's MaxEnergy to current energy as a single
/// ModifyEnergyChange.
/// </summary>
public class AdminRefillEnergyTransaction : IPlayerTransaction
{
    public AdminRefillEnergyTransaction() : base(false)
    {
        _immediate = true;
		ModifyEnergyChange change = new ModifyEnergyChange();
        // The delta is MaxEnergy itself, not the gap up to it: with 30 of 100 energy, the delta is
        // still 100.
        change.SetDelta(GameManager.Player.EnergyManager().MaxEnergy);
        AddChange(change);
    }

    protected override string JsonKey()
    {
        return "adminGetRich";
    }

    protected override void DoGenerateJson()
    {
    }
}
