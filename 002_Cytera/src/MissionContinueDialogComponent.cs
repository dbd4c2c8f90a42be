/*
 * Adds currency labels, cost labels, a progression label and slider, and a rewards label to the
 * two-button dialog.
 */
using UnityEngine;

public class MissionContinueDialogComponent : TwoButtonConstructedComponent
{
	public UILabel CurrentSoftLabel;
	public UILabel CurrentHardLabel;

	public UILabel _CostLabel;
	public UILabel _CostAmount;
	public UILabel _MissionProgressionLabel;
	public UISlider _MissionProgressionSlider;
	public UILabel _MoreRewardsLabel;
}
