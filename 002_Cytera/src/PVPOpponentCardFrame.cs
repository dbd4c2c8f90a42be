/*
 * Fills one revenge history card from a PVPHistoryOpponent: the name, a win or loss container
 * chosen by EnemyWon, and, when the opponent has a best card, its tier colour and image. Clicking
 * opens the lost or won revenge dialog and hands it the same opponent.
 */
using UnityEngine;
using Cytera.Valrevex.Common.DataModel;

public class PVPOpponentCardFrame : MonoBehaviour
{
	public TierController TierController;
	public UITexture CardImage;
	public UISprite CardFrame;
	
	public GameObject WinContainer;
	public GameObject LossContainer;
	
	public UILabel OpponentName;
	public UILabel WinLabel;
	public UILabel LossLabel;
	public UILabel LossAmount;
	public UISprite LossCurrencyImage;
	
	public GenericButtonHandler buttonHandler;
	
	private PVPHistoryOpponent _opponent;
	
	public void Activate(PVPHistoryOpponent opponent)
	{
		_opponent = opponent;
		OpponentName.text = opponent.Opponent.Name;
		OpponentName.color = Color.white;
		
		WinLabel.color = Color.white;
		LossLabel.color = Color.white;
		// EnemyWon means the player lost, so the loss container shows.
		if(opponent.EnemyWon)
		{
			WinContainer.SetActive(false);
			LossContainer.SetActive(true);
		}
		else
		{
			WinContainer.SetActive(true);
			LossContainer.SetActive(false);
		}
		
		
		BaseCardInstance card = opponent.Opponent.BestCard;
		// Without a best card, the tier, frame colour and image keep whatever a previous Activate
		// set.
		if(card != null)
		{
			TierController.tier = card.GetTier().tierNum;
			TierController.maxTier = card.GetMaxTier();
			CardFrame.color = TierController.GetColor();
			card.ApplyToTexture(CardImage, Cytera.Core.TextureResourceId.Size.Normal);
		}
		
		buttonHandler.ClickHandler = HandleButton;
	}
	
	private void HandleButton()
	{
		if(_opponent.EnemyWon)
		{
			PVPRevengePlayerLostDialog playerLost = GameManager.DialogManager.ForceDialog<PVPRevengePlayerLostDialog>();
			playerLost.SetOpponent(_opponent);
		}
		else
		{
			PVPRevengePlayerWonDialog playerWon = GameManager.DialogManager.ForceDialog<PVPRevengePlayerWonDialog>();
			playerWon.SetOpponent(_opponent);
		}
	}
}
