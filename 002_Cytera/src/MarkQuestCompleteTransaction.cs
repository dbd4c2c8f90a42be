/// <summary>
/// Records a finished quest, so it is not run again.
/// </summary>
public class MarkQuestCompleteTransaction : IPlayerTransaction
{
    public MarkQuestCompleteTransaction(Quest quest) : base()
    {
        AddChange(new MarkQuestCompleteChange(quest));
    }

    protected override string JsonKey()
    {
        return "markQuestComplete";
    }

    protected override void DoGenerateJson()
    {
    }
}
