/// <summary>
/// What a quest condition waits for. As a check type, Any stands for no particular event: quests
/// only poll their current state.
/// </summary>
public enum QuestConditionType
{
    Any,
    WidgetAvailable,
    WidgetRemoved,
    WidgetInteraction,
    QuestComplete,
    MissionComplete,
    MissionNotComplete,
    PlayerHasPurchased,
    PlayerHasNotPurchased,
    FlaggedBattleAvailable,
    FlaggedBattleComplete,
    NoDialogShowing,
    QuestsIniting,
    LogicalOr
}
