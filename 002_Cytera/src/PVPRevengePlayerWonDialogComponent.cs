/*
 * Holds references for the dialog shown after winning a revenge battle. These are left, right and
 * cancel buttons, a card widget, a play-again cost label and league icons. It also has labels for
 * the challenge text, the opponent's name, trophies and wins, and the bounties and trophies won.
 */
using UnityEngine;

public class PVPRevengePlayerWonDialogComponent : BaseStandardDialogComponent
{
	public ButtonWidgetAdapter LeftButtonWidget;
	public ButtonWidgetAdapter RightButtonWidget;
	public CancelButtonWidgetAdapter CancelButtonWidget;
	public CardInstanceWidgetAdapter CardWidget;

	public UILabel PlayAgainCostLabel;
	public UITexture LeagueTierIcon;
	
	public UILabel ChallengeText;
	
	public UILabel OpponentUsername;
	public UITexture OpponentLeagueTierIcon;
	public UILabel OpponentTrophiesAmount;
	public UILabel OpponentWinAmount;
	public UILabel WonBountiesAmount;
	public UILabel WonTrophiesAmount;
}
