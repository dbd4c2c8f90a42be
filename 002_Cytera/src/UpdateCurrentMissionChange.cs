/// <summary>
/// Change that sets the player's current mission operation and sends the location, chapter and
/// operation ids that place it.
/// </summary>
public class UpdateCurrentMissionChange : IPlayerChange
{
    private MissionOperationInstance _missionOperation;

    public UpdateCurrentMissionChange (MissionOperationInstance missionOperation)
    {
        _missionOperation = missionOperation;
    }

    protected override void DoExecute()
    {
        GameManager.Player.MissionManager().CurrentMission = _missionOperation;
    }

    protected override string JsonKey()
    {
        return "updateCurrentMission";
    }

    protected override void DoGenerateJson()
    {
        // The ids are found by walking up from the operation, so ParentChapter and its
        // ParentLocation must be set when the JSON is generated.
        dataNode["locationPrototypeId"] = _missionOperation.ParentChapter.ParentLocation.Id;
        dataNode["chapterPrototypeId"] = _missionOperation.ParentChapter.Id;
        dataNode["operationPrototypeId"] = _missionOperation.Id;
    }
}
