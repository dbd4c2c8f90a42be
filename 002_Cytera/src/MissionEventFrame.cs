/*
 * Draws one mission operation as a numbered grid cell and opens its operation screen on click. The
 * spawner sets missionEvent and index. Start wires the button and sets dirty, and the next Update
 * redraws the cell once and clears the flag, so setting dirty again forces another redraw.
 */
using System;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using UnityEngine;

public class MissionEventFrame : MonoBehaviour
{
	public MissionOperationInstance missionEvent;

	public UILabel missionNumber;
	public UILabel costLabel;
	public UILabel costAmount;
	public GameObject lockedContainer;
	public GameObject unlockedContainer;
	public UISprite masteryImage1;
	public UISprite masteryImage2;
	public UISprite masteryImage3;
	public GenericButtonHandler eventButton;
	public int index;

	public bool dirty = false;

	void Start()
	{
		if (missionEvent == null)
		{
			throw new ApplicationException("No world specified in MissionLocationOuterFrame");
		}

		dirty = true;
		eventButton.ClickHandler = HandleMissionClick;
	}

	void Update()

	{
		if (dirty)
		{
			dirty = false;

			// index is zero-based, so the first cell shows 1.
			missionNumber.text = (index + 1).ToString();

			costLabel.text = GameManager.TextManager.GetText("GENERIC_LABEL_COST");
			costAmount.text = missionEvent.EnergyCost().ToString();

			masteryImage1.gameObject.SetActive(missionEvent.Mastery >= (int)MissionOperationInstance.DifficultyEnum.Easy);
			// Medal offsets use a step of 1.2 times the medal's half-width. The first medal moves
			// left half a step for each level above Easy, and the second moves right half a step
			// for each level below Hard.
			masteryImage1.transform.localPosition = Vector3.left * (missionEvent.Mastery - (int)MissionOperationInstance.DifficultyEnum.Easy) * 0.5f *
				masteryImage1.CalculateBounds().extents.x * 1.2f;

			masteryImage2.gameObject.SetActive(missionEvent.Mastery >= (int)MissionOperationInstance.DifficultyEnum.Medium);
			masteryImage2.transform.localPosition = Vector3.right * ((int)MissionOperationInstance.DifficultyEnum.Hard - missionEvent.Mastery) * 0.5f *
				masteryImage2.CalculateBounds().extents.x * 1.2f;

			masteryImage3.gameObject.SetActive(missionEvent.Mastery >= (int)MissionOperationInstance.DifficultyEnum.Hard);
			// The third medal always sits one full step to the right, sized from the second
			// medal's bounds.
			masteryImage3.transform.localPosition = Vector3.right * 1.0f *
				masteryImage2.CalculateBounds().extents.x * 1.2f;

			if (missionEvent.IsLocked())
			{
				eventButton.enabled = false; // Allow dragging of the grid by pressing the locked mission
				lockedContainer.SetActive(true);
				unlockedContainer.SetActive(false);
			}
			else
			{
				lockedContainer.SetActive(false);
				unlockedContainer.SetActive(true);
			}
		}
	}

	private void HandleMissionClick()
	{
		if (!missionEvent.IsLocked())
		{
			GameManager.EventManager.QueueEvent(
				new ChangeUIStateEvent(new MissionOperationContext(missionEvent)));
		}
	}
}
