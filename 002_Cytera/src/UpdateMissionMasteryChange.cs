/*
 * Change that records mastery for a mission operation, then queues a MissionComplete condition
 * event with the operation's id.
 */
using UnityEngine;

public class UpdateMissionMasteryChange : IPlayerChange
{
    private MissionOperationInstance _missionOperation;
    private int _difficultyLevel;

    public UpdateMissionMasteryChange (MissionOperationInstance missionOperation)
    {
        _missionOperation = missionOperation;
        // Set at construction to the higher of the selected difficulty and the current mastery:
        // selected 1 with mastery 3 gives 3, so replaying on an easier difficulty never sends a
        // lower value.
        _difficultyLevel = Mathf.Max(missionOperation.GetDifficultySelected(), missionOperation.GetMasteryLevel());
    }

    protected override void DoExecute()
    {
        _missionOperation.UpdateMastery(_difficultyLevel);
        GameManager.EventManager.QueueEvent(new QuestConditionMetEvent(QuestConditionType.MissionComplete, new object[] { _missionOperation.Id }));
    }

    protected override string JsonKey()
    {
        return "updateMissionMastery";
    }

    protected override void DoGenerateJson()
    {
        dataNode["operationPrototypeId"] = _missionOperation.Id;
        dataNode["mastery"] = _difficultyLevel;
    }
}
