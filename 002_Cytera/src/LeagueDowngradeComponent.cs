/*
 * Holds the labels of a league downgrade view, with no behaviour of its own.
 */
using UnityEngine;

public class LeagueDowngradeComponent : AbstractLeagueInfoComponent 
{
    public UILabel battlesLabel;
    public UILabel bountiesExtraLabel;
    public UILabel bonusLabel;
}
