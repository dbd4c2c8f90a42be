/*
 * Holds references for an opponent introduction dialog: a background, one button, a card widget, a
 * tier icon, labels for name, trophies, wins and countdown, and a countdown timer.
 */
using UnityEngine;

public class OpponentIntroduceDialogComponent : BaseStandardDialogComponent
{
    public BackgroundWidgetAdapter BackgroundWidget;
	public ButtonWidgetAdapter SingleButtonWidget;
	public CardInstanceWidgetAdapter CardWidget;
	
	public UITexture TierIcon;
	public UILabel OpponentNameLabel;
	public UILabel OpponentTrophyAmount;
	public UILabel OpponentWinsAmount;
	public UILabel CountdownLabel;
	
	public CountdownTimerBehavior CountdownTimer;
}
