/*
 * Fills a grid with helper cards for a mission. It takes up to ALLY_SLOTS battle allies and up to
 * WANDERER_SLOTS battle wanderers, and adds each as an activated MissionHelperCardFrame. The
 * caption is set only on the first Activate, but the grid is cleared on every call. When both
 * lists have entries, they are interleaved with random jitter, while each list keeps its own
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionHelperSelectFrame : InitDependentMonoBehavior
{
	public UILabel AlliesWanderersLabel;

	public UIGrid CardGrid;

	private MissionOperationInstance _missionEvent;
	private bool _firstInitialized = false;
	private GameObject _helperPrefab;

	public void Activate(MissionOperationInstance missionEvent)
	{
		_missionEvent = missionEvent;

		if (!_firstInitialized)
		{
			_firstInitialized = true;

			AlliesWanderersLabel.text = GameManager.TextManager.GetText("CAPTION_ALLIES_AND_WANDERERS",true);
		}
		CardGrid.transform.DestroyAllChildren();

		_helperPrefab = (GameObject) Resources.Load("Missions/MissionHelperCardFrame");

		List<IMissionHelper> allyList = GameManager.Player.FriendManager().GetBattleAllies();
		// The count is capped at the slot constant: with 5 allies and a cap of 3, only the first 3
		// are shown.
		int allyCount = Mathf.Min(allyList.Count, GameConstants.ALLY_SLOTS);
		int allyDisplayCount = 0;

		List<IMissionHelper> wandererList = GameManager.Player.FriendManager().GetBattleWanderers();
		int wandererCardCount = Mathf.Min(wandererList.Count, GameConstants.WANDERER_SLOTS);

		// When one list is empty, the other is added in order, with allyDisplayCount reused as the
		// loop index.
		if (allyCount == 0)
		{
			for (allyDisplayCount=0; allyDisplayCount<wandererCardCount; allyDisplayCount++)
			{
				AddHelperToGrid(wandererList[allyDisplayCount], CardGrid);
			}
		}
		else if (wandererCardCount == 0)
		{
			for (allyDisplayCount=0; allyDisplayCount<allyCount; allyDisplayCount++)
			{
				AddHelperToGrid(allyList[allyDisplayCount], CardGrid);
			}
		}
		else
		{
			int wandererDisplayCount = 0;
			// The loop runs until every capped ally and wanderer has been added; each pass adds
			// exactly one card.
			while(allyDisplayCount  + wandererDisplayCount < allyCount + wandererCardCount)
			{
				// A wanderer is picked when ally progress plus noise between -0.5 and 0.5 exceeds
				// wanderer progress, or once allies run out. For example, with 2 allies and 4
				// wanderers and nothing shown yet, 0/2 plus noise beats 0/4 whenever the noise is
				// above zero.
				if (wandererDisplayCount < wandererCardCount &&
				    ((float)allyDisplayCount / (float)allyCount + (Random.value - 0.5f) > ((float)wandererDisplayCount / (float)wandererCardCount) || allyDisplayCount >= allyCount))
				{
					AddHelperToGrid(wandererList[wandererDisplayCount++], CardGrid);
				}
				else if (allyDisplayCount < allyCount)
				{
					AddHelperToGrid(allyList[allyDisplayCount++], CardGrid);
				}
				else
				{
					break;
				}
			}
		}

		// This lays out all cards added above in grid order.
		CardGrid.Reposition();
	}

	/// <summary>
	/// Instantiates the prefab loaded in Activate under the grid and activates its card frame with
	/// the helper and the current mission, so it must only be called after that load.
	/// </summary>
	private void AddHelperToGrid(IMissionHelper helper, UIGrid grid)
	{
		GameObject helperObj = NGUITools.AddChild(grid.gameObject, _helperPrefab);
		helperObj.transform.localScale = Vector3.one;
		MissionHelperCardFrame helperCardFrame = helperObj.GetComponentInChildren<MissionHelperCardFrame>();
		helperCardFrame.Activate(helper, _missionEvent);
	}
}
