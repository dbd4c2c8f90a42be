/*
 * A two-button dialog that adds a league badge, five battle rows, labels for the total bounties
 * and trophies won, and a disclaimer caption.
 */
using UnityEngine;
using Cytera.Core;

public class PVPArenaDefeatWaveDialogComponent : TwoButtonConstructedComponent
{	
	public UITexture LeagueBadge;

	public PVPArenaDefeatWaveBattleComponent BattleComponent1;
	public PVPArenaDefeatWaveBattleComponent BattleComponent2;
	public PVPArenaDefeatWaveBattleComponent BattleComponent3;
	public PVPArenaDefeatWaveBattleComponent BattleComponent4;
	public PVPArenaDefeatWaveBattleComponent BattleComponent5;
						
	public UILabel BountiesWonAmount;	
	public UILabel TrophiesWonAmount;
	public UILabel DisclaimerCaption;
}
