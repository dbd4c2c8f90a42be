/*
 * Adds a league tier icon and labels for the defeated enemy, bounties and trophies to the
 * two-button dialog.
 */
using UnityEngine;

public class PVPArenaBattleWonDialogComponent : TwoButtonConstructedComponent
{	
	public UITexture LeagueTierIcon;
	public UILabel DefeatedEnemyLabel;
	public UILabel BountiesAmount;
	public UILabel TrophyAmount;
}
