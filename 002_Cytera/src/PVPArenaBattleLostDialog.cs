/*
 * Shows the outcome of a lost PVP arena battle: a hint, the current league icon, the trophy change
 * and the energy cost of another fight. The left button and the back button return to the PVP main
 * screen. The right button launches a new arena battle through the launch router. All of them
 * share one enable flag, so only the first tap acts, and ClearState re-enables the flag.
 */
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SFSObject;
using UnityEngine;

/// <summary>
/// Dialog for PVP arena Battles. Displays rewards and allows entering another battle
/// </summary>
public class PVPArenaBattleLostDialog : BaseStandardDialog
{
	public PVPArenaBattleLostDialogComponent DialogComp = null;

	private bool _buttonEnabled = true;

    public PVPArenaBattleLostDialog():base()
    {
        
    }

    public override void ClearState()
    {
        base.ClearState();
        _buttonEnabled = true;
    }

    //init dialog prefab and component
    private void Awake()
    {
        // Load the prefab
        _prefab = LoadDialogPrefab("Dialog/PVP/PVPArenaBattleLostDialog");
        _comp = _prefab.GetComponentInChildren<PVPArenaBattleLostDialogComponent>();
        DialogComp = _comp as PVPArenaBattleLostDialogComponent;
    }

    private void Start()
    {
		DialogComp.HintLabel.text = GameManager.HintManager.GetHint("pvpLost");

        // The league icon is left unchanged when the player has no current league.
        var currentLeague = GameManager.Player.PVPManager().GetCurrentLeague();
	    if (currentLeague != null)
	    {
            NGUITextureUtils.ReplaceTexture(DialogComp.LeagueTierIcon, new Cytera.Core.TextureResourceId(currentLeague.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));  
	    }        

		// Concatenating with an empty string turns the property value into display text.
		DialogComp.RestartCostLabel.text = "" + GameManager.DataManager.GetProp("PVPEnergyCost");
		DialogComp.LeftButtonWidget.SetHandler(GotoPVPScene);
		DialogComp.RightButtonWidget.SetHandler (OnClickFight);
		
	}

    public void SetTrophiesDelta(int delta)
    {
        // Only a positive delta counts as a gain: 5 shows the won symbol and 5. A delta of 0 or
        // -12 uses the lost header and shows "0" or "-12" as is.
        if (delta > 0)
        {
            DialogComp.TrophyHeaderLabel.text = GameManager.TextManager.GetText("PVP_BATTLE_ARENA_GAINED_TROPHIES");
            DialogComp.TrophyCountLabel.text = GameManager.TextManager.GetText("PVP_BATTLE_ARENA_WON_TIMES_SYMBOL") + " " + delta;
        }
        else
        {
            DialogComp.TrophyHeaderLabel.text = GameManager.TextManager.GetText("PVP_BATTLE_ARENA_LOST_TROPHIES");
            DialogComp.TrophyCountLabel.text = "" + delta;
        }
    }

    private void GotoPVPScene()
    {
		if (!_buttonEnabled) {
						return;
				}
		_buttonEnabled = false;
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState()));
        CloseDialog(false);                
    }

    private void OnClickFight()
    {
		if (!_buttonEnabled) {
						return;
				}
		_buttonEnabled = false;
        PVPArenaInstance arena = new PVPArenaInstance();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPLaunchRouterState(arena, ResetUIState), false));
    }

    /// <summary>
    /// Passed to the launch router as its reset callback. It sends the player to the PVP main
    /// screen rather than reopening this dialog.
    /// </summary>
    private void ResetUIState()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), false));
    }

    public override bool HandleBackButton(BackButtonEvent evt)
    {
		GotoPVPScene ();
        return true;
    }
}
