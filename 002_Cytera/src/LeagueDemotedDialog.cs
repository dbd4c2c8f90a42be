/*
 * Fills a league-change dialog from a league instance. Awake loads the prefab, wires the single
 * button to close the dialog and sets the title through the overridable SetTitle. SetDialogInfo
 * must be called afterwards to fill the icon, name, trophy range and reward texts.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class LeagueDemotedDialog : BaseStandardDialog
{
    public LeagueDowngradeComponent DialogComp = null;

    public override bool BackButtonClosesDialog
    {
        get { return true; }
    }

    //init dialog prefab and component
    void Awake()
    {
        // Load the prefab
        _prefab = LoadDialogPrefab("Dialog/LeagueDowngradeDialog");
        _comp = _prefab.GetComponentInChildren<LeagueDowngradeComponent>();
        DialogComp = _comp as LeagueDowngradeComponent;

        DialogComp.SingleButtonWidget.SetHandler(OnCloseClicked);
        SetTitle();
    }

    /// <summary>
    /// Virtual so a subclass can show a different title. It is called from Awake after DialogComp
    /// is assigned.
    /// </summary>
    protected virtual void SetTitle()
    {
        DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetText("LEAGUE_DOWNGRADE_TITLE"));
    }

    public void SetDialogInfo(LeagueInstance placedLeague)
    {
        NGUITextureUtils.ReplaceTexture(DialogComp.leagueIcon, new Cytera.Core.TextureResourceId(placedLeague.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        DialogComp.leagueLabelBig.text = placedLeague.GetName();
        // Shows the official trophy bounds: for example, a bottom of 1200 and a top of 1599 give
        // "1200 - 1599".
        DialogComp.leagueTrophyRangeLabel.text = placedLeague.OfficialBottom + " - " + placedLeague.OfficialTop;
        string battles = placedLeague.MaxBattles.ToString();
        string bounties = placedLeague.GetMaxBattleBounties().ToString();
        string creditFactor = placedLeague.GetPrettyCreditFactorBonus();

        // Each text key has one token replaced with a league value, such as PVPBattles with the
        // maximum battle count.
        DialogComp.battlesLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("LEAGUE_UPGRADE_PUSH_LUCK", "PVPBattles", battles);
        DialogComp.bountiesExtraLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("LEAGUE_UPGRADE_BONUS_BOUNTIES", "PVPBountyBonus", bounties);
        DialogComp.bonusLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("LEAGUE_UPGRADE_BONUS_PERCENT", "PVPBonus", creditFactor);
    }

    private void OnCloseClicked()
    {
        CloseDialog(true);
    }
}
