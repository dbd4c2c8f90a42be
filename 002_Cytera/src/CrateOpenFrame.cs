/*
 * Shows crate rewards a batch at a time. Activate stores the reward list and marks the frame
 * dirty. The next Update then shows the rewards and the Next button once. The Next button marks
 * the frame dirty again, so further batches appear on later frames for as long as _rewards still
 * holds entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;

public class CrateOpenFrame : RewardDisplayFrame
{
	public GameObject NextButton;
	public UILabel NextButtonLabel;
	public GenericButtonHandler NextButtonHandler;

	private bool dirty;

	public void Activate(List<IRewardablePlayerChange> rewards)
	{
		_rewards = rewards;
		dirty = true;
	}

	void Update()
	{
		if (dirty)
		{
			dirty = false;
			ShowRewards();
			ShowButtons();
		}
	}
	
	private void ShowButtons()
	{
		// Checked after ShowRewards, so the button depends on what remains in the list at that
		// point.
		if (_rewards.Count > 0)
		{
			NextButton.SetActive(true);
			NextButtonLabel.text = GameManager.TextManager.GetText("SQ_CRATES_MORE");
			NextButtonHandler.ClickHandler = new GenericClickHandler(SeeMoreCards);
		}
		else
		{
			NextButton.SetActive(false);
		}
	}
	
	private void SeeMoreCards()
	{
		dirty = true;
	}

	public override bool TapToOpen()
	{
		return false;
	}
}
