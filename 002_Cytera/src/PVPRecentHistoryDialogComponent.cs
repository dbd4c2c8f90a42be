/*
 * Holds references for a recent history dialog: one button, a league tier icon, an image, and
 * labels for attacks, wins, losses, and bounty and trophy changes. It also holds two serialized
 * colours that default to green and orange.
 */
using UnityEngine;

public class PVPRecentHistoryDialogComponent : BaseStandardDialogComponent
{
	public ButtonWidgetAdapter SingleButtonWidget;
	public UITexture LeagueTierIcon;
	public UITexture ImageTexture;
	public UILabel AttackedAmount;
	public UILabel BattlesWonAmount;
	public UILabel BattlesLostAmount;
	public UILabel BountiesDeltaAmount;
	public UILabel TrophiesDeltaAmount;

	public Color PositiveDeltaColor = new Color(15.0f/255.0f, 200.0f/255.0f, 0.0f/255.0f);
	public Color NegativeDeltaColor = new Color(254.0f/255.0f, 90.0f/255.0f, 0.0f/255.0f);

}
