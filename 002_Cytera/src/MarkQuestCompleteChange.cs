/// <summary>
/// Player change that marks a quest complete, then queues a QuestComplete condition event with the
/// quest's id, and sends that id as questId.
/// </summary>
public class MarkQuestCompleteChange : IPlayerChange
{
    private Quest _quest;

    public MarkQuestCompleteChange (Quest quest)
    {
        _quest = quest;
    }

    protected override void DoExecute()
    {
        GameManager.Player.QuestManager().MarkQuestComplete(_quest.Id);
        // The event is queued after marking, so anything that handles it finds this quest already
        // marked complete.
        GameManager.EventManager.QueueEvent(new QuestConditionMetEvent(QuestConditionType.QuestComplete, new object[] { _quest.Id }));
    }

    protected override string JsonKey()
    {
        return "markQuestComplete";
    }

    protected override void DoGenerateJson()
    {
        dataNode["questId"] = _quest.Id;
    }
}
