/*
 * Offers revenge after the player lost to an opponent. It shows the opponent's name, league, wins,
 * trophies and best card, plus the bounties and trophies the player lost. Buttons let the player
 * clear the offer, fight back for an energy cost, or cancel. Start wires the buttons and the
 * player's own league badge. DrawOpponent fills the opponent details from _opponent.
 */
using UnityEngine;

public class PVPRevengePlayerLostDialog : BasePVPRevengeDialog
{
	public PVPRevengePlayerLostDialogComponent DialogComp;

	public PVPRevengePlayerLostDialog()
	{
	}

	void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/PVP/PVPRevengePlayerLostDialog");
		_comp = _prefab.GetComponentInChildren<PVPRevengePlayerLostDialogComponent>();		
		DialogComp = _comp as PVPRevengePlayerLostDialogComponent;
	}
	
	private void Start()
	{
		DialogComp.LeftButtonWidget.SetHandler(HandleClear);
		DialogComp.RightButtonWidget.SetHandler(HandleFight);
        DialogComp.CancelButtonWidget.SetHandler(HandleClose);

        // The fight button's cost label comes from the PVPEnergyCostRevenge property.
        DialogComp.PlayAgainCostLabel.text = GameManager.DataManager.GetPropAsInt("PVPEnergyCostRevenge").ToString();

		LeagueInstance league = GameManager.Player.PVPManager().GetCurrentLeague();
		if (league != null)
		{			
            NGUITextureUtils.ReplaceTexture(DialogComp.LeagueTierIcon, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
		}
	}

	protected override void DrawOpponent()
	{
		DialogComp.ChallengeText.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_INFO_CHALLENGE_LABEL", "OpponentName", _opponent.Opponent.Name);
		DialogComp.OpponentUsername.text = _opponent.Opponent.Name;
		DialogComp.OpponentWinAmount.text = _opponent.Opponent.WinCount.ToString();
		DialogComp.OpponentTrophiesAmount.text = _opponent.Opponent.ELO.ToString();
		
		LeagueInstance league = GameManager.Player.PVPManager().GetLeague(_opponent.Opponent.League);        
        // The opponent's badge is hidden when their league id has no match.
        DialogComp.OpponentLeagueTierIcon.gameObject.SetActive(league != null);
        
        if (league != null)
        {
            NGUITextureUtils.ReplaceTexture(DialogComp.OpponentLeagueTierIcon, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        }
        
        BaseCardInstance bestCard = _opponent.Opponent.BestCard;

		// With no best card, the card widget is left as it was.
		if (bestCard != null)
		{
			DialogComp.CardWidget.SetCard(bestCard);
		}
		
        DialogComp.LostBountiesAmount.text = "- " + _opponent.Opponent.PVPMoney;
		// EloDiff is taken as an absolute value, so -15 and 15 both show as -15.
		DialogComp.LostTrophiesAmount.text = "-" + Mathf.Abs(_opponent.EloDiff);
	}

	/// <summary>
	/// Back behaves like the cancel button.
	/// </summary>
	public override bool HandleBackButton(BackButtonEvent evt)
	{
        HandleClose();
        return true;
	}
}
