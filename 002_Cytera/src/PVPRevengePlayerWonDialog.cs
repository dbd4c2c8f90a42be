/*
 * Presents a revenge offer against an opponent who beat the player. Awake loads the prefab and its
 * component. Start wires the clear, fight and close buttons to base-class handlers, then fills the
 * energy cost and the player's league icon. The base class calls DrawOpponent to fill the opponent
 * details from _opponent.
 */
using UnityEngine;

public class PVPRevengePlayerWonDialog : BasePVPRevengeDialog
{
    public PVPRevengePlayerWonDialogComponent DialogComp;
    
    private void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/PVP/PVPRevengePlayerWonDialog");
        _comp = _prefab.GetComponentInChildren<PVPRevengePlayerWonDialogComponent>();
        DialogComp = _comp as PVPRevengePlayerWonDialogComponent;
    }

    private void Start()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleClear);
        DialogComp.RightButtonWidget.SetHandler(HandleFight);
        DialogComp.CancelButtonWidget.SetHandler(HandleClose);
        // The revenge energy cost comes from the data property PVPEnergyCostRevenge.
        DialogComp.PlayAgainCostLabel.text = GameManager.DataManager.GetPropAsInt("PVPEnergyCostRevenge", true).ToString();

        LeagueInstance league = GameManager.Player.PVPManager().GetCurrentLeague();
        // The player's league icon is only replaced when a current league exists; otherwise the
        // prefab's texture remains.
        if (league != null)
        {
            NGUITextureUtils.ReplaceTexture(DialogComp.LeagueTierIcon, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal));
        }
    }
    
    protected override void DrawOpponent()
    {
        DialogComp.ChallengeText.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_INFO_CHALLENGE_LABEL", "OpponentName", _opponent.Opponent.Name);
        DialogComp.OpponentUsername.text = _opponent.Opponent.Name;   
        DialogComp.OpponentWinAmount.text = _opponent.Opponent.WinCount.ToString();
        DialogComp.OpponentTrophiesAmount.text = _opponent.Opponent.ELO.ToString();
        
        LeagueInstance league = GameManager.Player.PVPManager().GetLeague(_opponent.Opponent.League);
        // Hides the opponent's league icon when that league id is not known.
        DialogComp.OpponentLeagueTierIcon.gameObject.SetActive(league != null);

        if (league != null)
        {
            NGUITextureUtils.ReplaceTexture(DialogComp.OpponentLeagueTierIcon, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal));
        }
        BaseCardInstance card = _opponent.Opponent.BestCard;
        // With no best card the widget is left untouched and keeps whatever it showed before.
        if(card != null)
        {
            DialogComp.CardWidget.SetCard(card);
        }        
        DialogComp.WonBountiesAmount.text = "+ " + _opponent.Opponent.PVPMoney;
        // Shows the size of the rating change, not its sign: an EloDiff of -15 or 15 both display
        // as "+15".
        DialogComp.WonTrophiesAmount.text = "+" + Mathf.Abs(_opponent.EloDiff);
    }

    public override bool HandleBackButton(BackButtonEvent evt)
    {
        // Back behaves like the cancel button.
        HandleClose();
        return true;
    }
}
