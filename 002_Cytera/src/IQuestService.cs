using UnityEngine;

/// <summary>
/// Tracks the onboarding quests: checks their conditions as events arrive and finds the widgets
/// the quest scripts point at.
/// </summary>
public interface IQuestService
{
    void Activate();
    void Pause();
    bool InInit();
    void RegisterQuests(params Quest[] quests);
    void ToggleQuestCondition(QuestConditionType conditionType, params object[] args);
    GameObject GetAvailableWidget(string uniqueId);
    GameObject GetAvailablePaperdoll(int slot = -1);
    GameObject GetAvailablePortrait(int slot = -1);
}
