/// <summary>
/// Change that records the level whose reward was last given, passing it to the level manager and
/// sending it as level.
/// </summary>
public class UpdateLastLevelRewardChange : IPlayerChange
{
    private int _level;

    public UpdateLastLevelRewardChange (int level)
    {
        _level = level;
    }

    protected override void DoExecute()
    {
        GameManager.Player.LevelManager().SetLastReward(_level);
    }

    protected override string JsonKey()
    {
        return "updateLastRewardLevel";
    }

    protected override void DoGenerateJson()
    {
        dataNode["level"] = _level;
    }
}
