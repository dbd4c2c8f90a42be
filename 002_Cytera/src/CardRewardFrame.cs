/*
 * Card variant of the reward frame. When the stored reward adds a card, clicking it opens a card
 * detail view in the parent's highlight area and records the card as seen.
 */
using UnityEngine;

public class CardRewardFrame : BaseRewardFrame
{
	BaseCardInstance _cardInstance;

	void Start()
	{
		if (_rewardable is AddCardChange)
		{
			_cardInstance = (_rewardable as AddCardChange).GetCardInstance();
			ButtonHandler.ClickHandler = OnRewardClick;
		}
	}
	
	void OnRewardClick()
	{
		if (_cardInstance != null)
		{
			GameObject detailCard = (GameObject)GameObject.Instantiate(Resources.Load("Reusable/DetailCard"));
			detailCard.GetComponent<DetailCardController>().model = _cardInstance;
			GameManager.Player.InventoryManager().UpdateSeen(_cardInstance);
			_parentFrame.HighlightedReward.Activate(detailCard);
		}
	}
}
