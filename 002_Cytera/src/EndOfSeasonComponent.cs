/*
 * League info panel for the end of a season: small league label, place, trophies and battles-won
 * labels, a personal-best marker for each, and the rewards container, card grid and reward frames.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class EndOfSeasonComponent : AbstractLeagueInfoComponent
{
	public UILabel leagueLabelSmall;
	public UILabel cohortPlaceLabel;
	public UILabel trophiesLabel;
	public UILabel battlesWonLabel;

	public GameObject leaguePersonalBest;
	public GameObject placePersonalBest;
	public GameObject trophiesPersonalBest;
	public GameObject battlesPersonalBest;

	public GameObject rewardsContainer;
	public UIGrid cardGrid;
	public PVPLeagueRewardFrame rewardsFrame;
	public HighlightedRewardFrame highlightedRewardFrame;
}
