/// <summary>
/// Kinds of mission reward: completion, treasure, or kill credit.
/// </summary>
public enum MissionRewardType
{
    CompleteReward,
    TreasureReward,
    KillCredit
}
