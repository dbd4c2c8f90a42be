/*
 * Summarises the player's recent PVP history: times attacked, wins, losses, and the net change in
 * bounties and trophies. Start walks the history list once to tally these figures and colours each
 * delta by its sign. It then queues a transaction that marks the history as viewed at the current
 * server time.
 */
using System.Linq;
using Cytera.Core;
using System.Collections.Generic;

public class PVPRecentHistoryDialog : BaseStandardDialog
{
    public PVPRecentHistoryDialogComponent DialogComp;

    public PVPRecentHistoryDialog()
    {
    }

    public override bool BackButtonClosesDialog
    {
        get { return true; }
    }

	void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/PVP/PVPRecentHistoryDialog");
		_comp = _prefab.GetComponentInChildren<PVPRecentHistoryDialogComponent>();		
		DialogComp = _comp as PVPRecentHistoryDialogComponent;
	}
	
	private void Start()
	{
		DialogComp.SingleButtonWidget.SetHandler(HandleClose);

		LeagueInstance league = GameManager.Player.PVPManager().GetCurrentLeague();
		if (league != null)
		{			
            NGUITextureUtils.ReplaceTexture(DialogComp.LeagueTierIcon, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
		}
        List<PVPHistoryOpponent> recentHistory = GameManager.Player.PVPManager().GetRecentHistory();

		// Only lost battles reduce bounties, by the opponent's PVPMoney, while every battle adds
		// its EloDiff to trophies. Example: a win with EloDiff +12 and a loss with PVPMoney 30 and
		// EloDiff -8 give trophies +4 and bounties -30.
		int numBattlesWon = 0;
		int numBattlesLost = 0;
		int totalEloDiff = 0;
		int totalPVPMoneyDiff = 0;
        for (int idx = 0; idx < recentHistory.Count; idx++ )
        {
            PVPHistoryOpponent opponent = recentHistory[idx];
			if (opponent.EnemyWon)
			{
				numBattlesLost++;
				totalPVPMoneyDiff -= opponent.Opponent.PVPMoney;
			}
			else
			{
				numBattlesWon++;
			}
			totalEloDiff += opponent.EloDiff;
		}

        NGUITextureUtils.ReplaceTexture(DialogComp.ImageTexture, new TextureResourceId("Card_DarthVader_Tier04", "Portraits", Cytera.Core.TextureResourceId.Size.Normal, -1));
        DialogComp.AttackedAmount.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_MOTD_NUM_TIMES", "Number", recentHistory.Count.ToString());
		DialogComp.BattlesWonAmount.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_MOTD_NUM_TIMES", "Number", numBattlesWon.ToString());
		DialogComp.BattlesLostAmount.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_MOTD_NUM_TIMES", "Number", numBattlesLost.ToString());
		// A plus sign is added only to positive values. Zero shows as 0 in the positive colour,
		// and negatives carry their own minus sign.
		DialogComp.BountiesDeltaAmount.text = string.Concat(totalPVPMoneyDiff > 0 ? "+" : string.Empty, totalPVPMoneyDiff);
		DialogComp.BountiesDeltaAmount.color = totalPVPMoneyDiff >= 0 ? DialogComp.PositiveDeltaColor : DialogComp.NegativeDeltaColor;
		DialogComp.TrophiesDeltaAmount.text = string.Concat(totalEloDiff > 0 ? "+" : string.Empty, totalEloDiff);
		DialogComp.TrophiesDeltaAmount.color = totalEloDiff >= 0 ? DialogComp.PositiveDeltaColor : DialogComp.NegativeDeltaColor;

        // send transaction to clear our awareness
        GameManager.TransactionManager.QueueTransaction(new UpdateBattleHistoryViewedTransaction(NetworkUtils.Instance.ServerTime));
	}

	private void HandleClose()
	{
		CloseDialog();
	}
}
