/*
 * Holds a league upgrade view's labels, rewards container, card grid and two reward frames. It
 * adds no logic.
 */
using UnityEngine;

public class LeagueUpgradeComponent :  AbstractLeagueInfoComponent 
{ 
    public UILabel battlesLabel;
    public UILabel bountiesExtraLabel;
    public UILabel bonusLabel;
    public GameObject rewardsContainer;
    public UIGrid cardGrid;
    public PVPLeagueRewardFrame rewardsFrame;
    public HighlightedRewardFrame highlightedRewardFrame;
}
