/*
 * A single-button dialog holding two card prefabs, the main contents, panels for the current and
 * next league, a container for when there is no next league, and a detail frame.
 */
using UnityEngine;

public class PVPRewardDialogComponent : SingleButtonConstructedComponent
{
	public GameObject crewCardPrefab;
	public GameObject partsCardPrefab;

	public GameObject mainContents;

	public PVPRewardLeaguePanel currentLeague;
	public PVPRewardLeaguePanel nextLeague;

	public GameObject noNextLeagueContainer;

	public HighlightedRewardFrame detailCardFrame;
}
