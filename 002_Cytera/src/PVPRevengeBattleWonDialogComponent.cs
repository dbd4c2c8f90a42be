/// <summary>
/// Labels for trophies won, the defeated opponent and the hint, filled by
/// PVPRevengeBattleWonDialog.
/// </summary>
public class PVPRevengeBattleWonDialogComponent : TwoButtonConstructedComponent 
{
	public UILabel TrophyAmount;
	public UILabel DefeatedEnemyLabel;
	public UILabel TrophyHintLabel;
}
