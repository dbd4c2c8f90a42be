/*
 * A plain data record with no logic of its own; its list fields start as empty lists, so a mission
 * whose data leaves them out still gives empty lists rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// One mission of a chapter: its texts, its level and squad pools, its difficulties and rewards.
/// </summary>
public class MissionOperationPrototype
{
    public string id;
    public int order;
    public string title;
    public string desc;
    public string image;
    public string winText;
    public string loseText;
    public string HintButtonTitleKey;
    public string HintButtonBodyKey;

    public string levelPool;
    public string squadPool;
    public MissionSelectionType selectionType;
    public int numOpponents;
    public int energyCost;
    /// <summary>
    /// Starts at -1 when the data gives no value, unlike the other int fields, which start at 0.
    /// </summary>
    public int maxCrew = -1;
    public List<string> requiredCards = new List<string>();
    public List<string> excludedCards = new List<string>();
    /// <summary>
    /// Both fields take one of MissionMasteryOption's three values: Always, First or Repeat.
    /// </summary>
    public MissionMasteryOption allowHelpers;
    public MissionMasteryOption allowContinue;

    public string easyButtonText;
    public string mediumButtonText;
    public string hardButtonText;
    public string easyHintTag;
    public string medHintTag;
    public string hardHintTag;
    public int easyEL;
    public int medEL;
    public int hardEL;

    public List<string> completeRewards = new List<string>();
    public List<string> masteryTreasureRewards = new List<string>();
    public List<string> droppedTreasureRewards = new List<string>();
    public string killReward;
    public string unlockReward;
    /// <summary>
    /// The treasure count bounds; both stay 0 if the data sets neither.
    /// </summary>
    public int minTreasures;
    public int maxTreasures;
}
