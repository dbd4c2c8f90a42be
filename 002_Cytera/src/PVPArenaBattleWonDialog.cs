/*
 * Shows the rewards of a won PVP arena battle and offers a way to the arena screen or to the
 * bounty shop. Awake loads the prefab and sets the icon and title from the current league, falling
 * back to a generic win title when there is no league. SetRewards fills the labels afterwards. The
 * back button is consumed without closing, so only the two buttons leave the dialog.
 */
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;

/// <summary>
/// Dialog for PVP arena Battles. Displays rewards and allows entering another battle
/// </summary>
public class PVPArenaBattleWonDialog : BaseStandardDialog
{
    private PVPArenaBattleWonDialogComponent DialogComp;

    //init dialog prefab and component
    void Awake()
    {
        // Load the prefab
        _prefab = LoadDialogPrefab("Dialog/PVP/PVPArenaBattleWonDialog");
        _comp = _prefab.GetComponentInChildren<PVPArenaBattleWonDialogComponent>();
        DialogComp = _comp as PVPArenaBattleWonDialogComponent;

        var currentLeague = GameManager.Player.PVPManager().GetCurrentLeague();
        if (currentLeague != null)
        {
            NGUITextureUtils.ReplaceTexture(DialogComp.LeagueTierIcon, new Cytera.Core.TextureResourceId(currentLeague.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
            DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_BATTLE_ARENA_WON_TITLE", "LeagueName", currentLeague.GetName()));
        }
        else
        {
            DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetText("GAME_OVER_YOU_WON"));
        }
    }

    void Start()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleArena);
        DialogComp.RightButtonWidget.SetHandler(HandleBuy);        
    }

    public void SetRewards(BasePVPRewards rewards, int totalEloDiff, PVPOpponent revengeOpponent = null)
    {
        // A revenge win names the opponent; otherwise the label shows how many enemies were
        // defeated.
        DialogComp.DefeatedEnemyLabel.text = revengeOpponent != null ? GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_BATTLE_ARENA_WON_REVENGE_LABEL", "OpponentName", revengeOpponent.Name) : GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_BATTLE_ARENA_WON_DEFEATED_LABEL", "DefeatedOpponents", rewards.DefeatedEnemies().ToString());
		DialogComp.BountiesAmount.text = GameManager.TextManager.GetText("PVP_BATTLE_ARENA_WON_TIMES_SYMBOL") + " " + rewards.PVPMoneyWon();
		// Bounties and trophies get the same symbol text and a space as a prefix: for example, a
		// trophy gain of 24 shows the symbol followed by 24.
		DialogComp.TrophyAmount.text = GameManager.TextManager.GetText("PVP_BATTLE_ARENA_WON_TIMES_SYMBOL") + " " + totalEloDiff;
    }

    private void HandleBuy()
    {
        // Queues the switch to the bounty store before closing the dialog.
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.BountyShop)));
        CloseDialog(true);
    }

    private void HandleArena()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState()));
        CloseDialog(true);
    }

    public override bool HandleBackButton(BackButtonEvent evt)
    {
        return true;
    }
}
