/// <summary>
/// Admin transaction that adds just enough XP to pass the player's MaxXP, using XP and MaxXP as
/// they stand at construction.
/// </summary>
public class AdminLevelUpTransaction : IPlayerTransaction
{
	public AdminLevelUpTransaction () : base(false)
	{
        _immediate = true;
        // Example: MaxXP 1000 and XP 400 give a delta of 601, which leaves XP at 1001, one above
        // MaxXP.
        int xpLeft = GameManager.Player.MaxXP - GameManager.Player.XP + 1;
        ModifyXPChange deltaXp = new ModifyXPChange();
        deltaXp.SetDelta(xpLeft);
        AddChange(deltaXp);
    }

    protected override string JsonKey()
    {
        return "adminGetRich";
    }

    protected override void DoGenerateJson()
    {
    }
}
