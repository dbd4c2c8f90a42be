/// <summary>
/// Player change that records the last PVP level rewarded: executing it stores the level in the PVP
/// manager, and its JSON sends that level.
/// </summary>
public class UpdateLastPVPLevelRewardChange : IPlayerChange
{
    int _level;

    public UpdateLastPVPLevelRewardChange(int level)
    {
        _level = level;
    }

    protected override void DoExecute()
    {
        GameManager.Player.PVPManager().SetLastReward(_level);
    }

    protected override string JsonKey()
    {
        return "updateLastPvpRewardLevel";
    }

    protected override void DoGenerateJson()
    {
        dataNode["level"] = _level;
    }
}
