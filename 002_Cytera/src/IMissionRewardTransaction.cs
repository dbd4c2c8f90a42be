/// <summary>
/// Base for transactions that pay out a mission's rewards. The constructor fetches the mission's
/// rewards, fills in battle rewards from the current loot treasures, then adds the resulting
/// changes to the transaction.
/// </summary>
public abstract class IMissionRewardTransaction : IPlayerTransaction
{
    protected MissionRewards _missionRewards;

    public IMissionRewardTransaction(IMissionInstance mission, bool immediate = false) : base(immediate)
    {
        _missionRewards = mission.GetMissionRewards();
        // This runs during base construction, so BattleManager.Instance and its LootManager must
        // already exist, and subclasses find _missionRewards filled before their own constructor
        // bodies run.
        GenerateBattleRewardChanges();     
    }

    public MissionRewards GetMissionRewards()
    {
        return _missionRewards;
    }

    protected void GenerateBattleRewardChanges()
    {
        _missionRewards.GenerateBattleRewards(BattleManager.Instance.LootManager.Treasures);
        AddChange(_missionRewards.TransactionRewards);
    }
}
