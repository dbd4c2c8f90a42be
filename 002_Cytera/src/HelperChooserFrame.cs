/*
 * Fills a grid with helper cards for a mission operation and shows an enlarged preview of a chosen
 * helper. Activate stores the operation, clears the grid, adds the helpers and asks the grid to
 * reposition. Clear drops the operation and the children.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelperChooserFrame : InitDependentMonoBehavior
{
	public int maxWanderers = 3;

	public int maxClan = 3;

	public UIGrid helperGrid;

	public GameObject helperCardPrefab;

	public HighlightedRewardFrame detailCardFrame;

	private MissionOperationInstance operation;

	public void Clear()
	{
		operation = null;
		helperGrid.transform.DestroyAllChildren();
	}

	public void Activate(MissionOperationInstance operation)
	{
		this.operation = operation;
		helperGrid.transform.DestroyAllChildren();
		AddWanderers();
		helperGrid.repositionNow = true;
	}

	private void AddWanderers()
	{
		// Asks the friend manager for up to maxWanderers helpers for this operation, and adds one
		// card per helper returned. An empty list leaves the grid empty.
		List<IMissionHelper> battleWanderers = GameManager.Player.FriendManager().GetBattleWanderers(maxWanderers, operation);
		for (int i = 0; i < battleWanderers.Count; i++)
		{
			GameObject gameObject = NGUITools.AddChild(helperGrid.gameObject, helperCardPrefab);
			HelperCardController component = gameObject.GetComponent<HelperCardController>();
			// The collider is switched on so the new card can receive clicks.
			gameObject.collider.enabled = true;
			component.Helper = battleWanderers[i];
		}
	}

	public void DisplayPreview(HelperCardController controller)
	{
		// Does nothing if the controller or its model is null. Otherwise it builds a fresh detail
		// card from the "Reusable/DetailCard" resource and hands it to the frame.
		if (controller != null && controller.model != null)
		{
			GameObject gameObject = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Reusable/DetailCard"));
			gameObject.GetComponent<PortraitCardController>().model = controller.model;
			gameObject.gameObject.SetActive(true);
			detailCardFrame.Activate(gameObject);
		}
	}
}
