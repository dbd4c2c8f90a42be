/*
 * Info variant of the reward frame. Clicking it opens a detail view filled with this frame's
 * sprite name and the reward's title and description, shown in the parent's highlight area.
 */
using UnityEngine;

public class InfoRewardFrame : BaseRewardFrame
{
	void Start()
	{
		ButtonHandler.ClickHandler = OnRewardClick;
	}
	
	void OnRewardClick()
	{
		GameObject infoDetail = (GameObject)GameObject.Instantiate(Resources.Load("Reusable/DetailInfo"));
		InfoDetailController UIinfoDetail = infoDetail.GetComponent<InfoDetailController>();
		UIinfoDetail._ImageSprite.spriteName = RewardSprite.spriteName;
		UIinfoDetail.TitleWidget.SetTitle(_rewardable.Title());
		UIinfoDetail._DescriptionLabel.text = _rewardable.Description();
		_parentFrame.HighlightedReward.Activate(UIinfoDetail.gameObject);
	}
}
