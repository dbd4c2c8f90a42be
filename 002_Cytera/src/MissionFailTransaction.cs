/// <summary>
/// Reports a failed mission. It adds no changes, so Execute only runs analytics and the callbacks.
/// The request carries the mission id, and after the response the failure is logged with the
/// selected difficulty.
/// </summary>
public class MissionFailTransaction : IPlayerTransaction
{
    private MissionOperationInstance _missionOperation;

    public MissionFailTransaction(MissionOperationInstance operation) : base()
    {
        _missionOperation = operation;
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogMissionEvent(GameAnalytics.MISSION_ACTION_FAIL, _missionOperation.Id, _missionOperation.GetDifficultySelected());
    }

    protected override string JsonKey()
    {
        return "missionFail";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["missionOperation"] = _missionOperation.Id;
    }
}
