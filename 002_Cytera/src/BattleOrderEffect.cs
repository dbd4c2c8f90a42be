/*
 * Shows the label of each card's next indicator for the upcoming turn order, then hides it again
 * at turn end. On StartTurnEvent, heard at HIGH priority, Refresh hides the labels of the previous
 * estimate, asks the turn manager for a new one and shows labels for entries from index 1 on.
 * EndTurnEvent, heard LAST, hides them. The listeners live from Start to OnDestroy.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

using Cytera.Core;

public class BattleOrderEffect : MonoBehaviour
{
	private List<GameObject> battleOrderList;
	
	void Start()
	{
		BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(HandleStartTurn, EventManager.Priority.HIGH);
		BattleHelper.BattleEventManager.AddListener<EndTurnEvent>(HandleEndTurn, EventManager.Priority.LAST);
	}
	
	void OnDestroy()
	{
		BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(HandleStartTurn);
		BattleHelper.BattleEventManager.DetachListener<EndTurnEvent>(HandleEndTurn);
	}

	private bool HandleStartTurn(StartTurnEvent evt)
	{
		Refresh();
		return false;
	}

	public void Refresh()
	{
		// Hide the old list's labels first, or cards that drop out of the new estimate keep theirs
		// visible.
		SetAllVisibility(false);
		
		battleOrderList = BattleManager.Instance.GetTurnManager().OrderEstimation(1);
		SetAllVisibility(true);
	}
	
    public GameObject GetNextCard()
    {
        return (battleOrderList != null && battleOrderList.Count > 1) ? battleOrderList[1] : null;
    }
	
	private bool HandleEndTurn(EndTurnEvent evt)
	{
		SetAllVisibility(false);
		return false;
	}
	
	private NextIndicator GetNextIndicator(GameObject cardObject)
	{
		if (cardObject == null)
		{
			return null;			
		}

		DollLink link = cardObject.GetComponent<DollLink>();
		if (link == null)
		{
			return null;
		}
		return link.nextIndicator;
	}

	private void SetAllVisibility(bool state)
	{
		if (battleOrderList == null) return;
		
		for (int i=1; i<battleOrderList.Count; ++i)
		{
			NextIndicator indicator = GetNextIndicator(battleOrderList[i]);
			
			if (indicator != null)
			{
				indicator.label.gameObject.SetActive(state);
			}
		}
	}

}
