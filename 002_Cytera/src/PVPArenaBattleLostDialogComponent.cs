/*
 * Adds a league tier icon and hint, trophy and restart-cost labels to the two-button dialog.
 */
using UnityEngine;

public class PVPArenaBattleLostDialogComponent : TwoButtonConstructedComponent
{
	public UITexture LeagueTierIcon;
	public UILabel HintLabel;
	public UILabel TrophyHeaderLabel;
	public UILabel TrophyCountLabel;
	public UILabel RestartCostLabel;
}
