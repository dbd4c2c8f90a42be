/*
 * Part variant of the reward frame. When the stored reward adds a parts set, clicking it opens a
 * part detail view in the parent's highlight area and marks the set as seen.
 */
using UnityEngine;

public class PartRewardFrame : BaseRewardFrame
{
	PartsSet _partSet;

	void Start()
	{
		if (_rewardable is AddPartChange)
		{
			_partSet = (_rewardable as AddPartChange).GetPartsSet();
			ButtonHandler.ClickHandler = OnRewardClick;
		}
	}
	
	void OnRewardClick()
	{
		if (_partSet != null)
		{
			GameObject detailPart = (GameObject)GameObject.Instantiate(Resources.Load("Reusable/DetailPart"));
			detailPart.GetComponent<PartsDetailController>().model = _partSet;
			GameManager.Player.InventoryManager().UpdateSeen(_partSet);
			_parentFrame.HighlightedReward.Activate(detailPart);
		}
	}
}
