/// <summary>
/// Records a mission replay that is marked as not server-bound and carries no changes. Its client
/// analytics log the given mission id, but take the difficulty from the player's current mission.
/// </summary>
public class MissionReplayATransaction : IPlayerTransaction
{
    private string _missionId;
    public MissionReplayATransaction(string missionId) : base()
    {
        _serverBound = false;
        _missionId = missionId;
    }

    protected override string JsonKey()
    {
        return "missionReplay";
    }

    protected override void DoGenerateJson()
    {

    }

    public override void ExecuteAnalytics()
    {
        GameAnalytics.LogMissionEvent(GameAnalytics.MISSION_ACTION_REPLAY, _missionId, GameManager.Player.MissionManager().CurrentMission.GetDifficultySelected());
    }
}
