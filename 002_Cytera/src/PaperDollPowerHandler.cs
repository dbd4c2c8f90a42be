/*
 * Drives a power bar shown over one paper doll. Start splits a fixed-width bar into one cell per
 * recharge step of the card's first special power, or hides the power frames when that power is
 * passive or missing. FixedUpdate lights cells in proportion to the power's current charge until
 * all are lit. A PowerUsedEvent for this card's own non-passive, non-standard power restarts that
 * updating. Card must be set before Start runs, as AddCard does right after instantiating the UI.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaperDollPowerHandler : MonoBehaviour {

	public GameObject HealthOnlyFrame;
	public GameObject PowerFrame;
	public GameObject PowerChargingBar;

	public GameObject BackgroundCell;
	public GameObject ActiveCell;
	public UIGrid PowerBarBackground;
	public UIGrid PowerBarActive;

	private GameObject _card;
	/// <summary>
	/// Cleared once every cell is lit, so a full bar is no longer refreshed.
	/// </summary>
	private bool _updateActive = true;
	/// <summary>
	/// The template ActiveCell comes first, then its clones; FixedUpdate lights them from the end
	/// of the list backwards.
	/// </summary>
	private List<GameObject> _activeCells = new List<GameObject>();

	public GameObject Card
	{
		get{return _card;}
		set{_card = value;}
	}
	private void Awake()
	{
		BattleHelper.BattleEventManager.AddListener<PowerUsedEvent>(HandlePowerUsed);
	}

	private void OnDestroy()
	{
		BattleHelper.BattleEventManager.DetachListener<PowerUsedEvent>(HandlePowerUsed);
	}

	private void Start()
	{
		BasePower power = CardUtils.FirstSpecialPower(Card);
		if(power && !power.GetPassive())
		{
			HealthOnlyFrame.SetActive(false);
			GameObject attackerObj = power.Owner();
			Attacker attacker = attackerObj.GetComponent<Attacker>();
			float rechargeRate = attacker.GetRechargeRate();
			float powerTime = power.Prototype().recharge;
			// E.g. recharge 10 at rate 2 gives 5 cells; the cast truncates, so recharge 11 also
			// gives 5.
			int countOfCells = Mathf.Max(1, (int)(powerTime / rechargeRate));
			// The 440-unit bar keeps 2 units between cells, e.g. 5 cells give (440 - 8) / 5 = 86.
			// If recharge is less than the rate, the bar still has one cell.
			int cellWidth = (440 - (countOfCells - 1) * 2) / (countOfCells);
			// The template counts as the first cell, so only countOfCells - 1 copies are made.
			_activeCells.Add(ActiveCell);
			ActiveCell.GetComponent<UISprite>().width = cellWidth;
			BackgroundCell.GetComponent<UISprite>().width = cellWidth;
			for(int i = 0 ; i < countOfCells - 1; ++ i)
			{
				GameObject newBGCell = GameObject.Instantiate(BackgroundCell) as GameObject;
				newBGCell.transform.parent = PowerBarBackground.transform;
				newBGCell.transform.position = BackgroundCell.transform.position;
				newBGCell.transform.localScale = BackgroundCell.transform.localScale;
				newBGCell.transform.localRotation = Quaternion.identity;
				newBGCell.GetComponent<UISprite>().width = cellWidth;
				
				GameObject newActiveCell = GameObject.Instantiate(ActiveCell) as GameObject;
				newActiveCell.transform.parent = PowerBarActive.transform;
				newActiveCell.transform.position = ActiveCell.transform.position;
				newActiveCell.transform.localScale = ActiveCell.transform.localScale;
				newActiveCell.transform.localRotation = Quaternion.identity;
				newActiveCell.GetComponent<UISprite>().width = cellWidth;
				_activeCells.Add(newActiveCell);
			}
			// Both grids space cells at the cell width plus 5.
			PowerBarBackground.cellWidth = (cellWidth + 5);
			PowerBarBackground.repositionNow = true;
			PowerBarActive.cellWidth = (cellWidth + 5);
			PowerBarActive.repositionNow = true;
		}
		else
		{
			PowerFrame.SetActive(false);
			PowerChargingBar.SetActive(false);
		}
	}

	private void FixedUpdate()
	{
		if(_updateActive)
		{
			float percent;
			int newIndex = 0;
			if(GetPercentCompleteFromCard(Card, out percent))
			{
				// E.g. 5 cells at 0.6 charge give 3 lit cells.
				float newActive = percent * _activeCells.Count;
				newIndex = Mathf.RoundToInt(newActive);
			}
			// Cell i is lit when Count - 1 - i is below newIndex; with 5 cells and newIndex 3,
			// cells 2, 3 and 4 are lit.
			int reverseIndex = _activeCells.Count - 1;
			for(int i = 0; i < _activeCells.Count; ++i)
			{
				_activeCells[i].SetActive(reverseIndex < newIndex);
				reverseIndex--;
			}
			if(newIndex == _activeCells.Count)
			{
				_updateActive = false;
			}
		}
	}
	private bool GetPercentCompleteFromCard(GameObject card, out float percent)
	{
		BasePower power = CardUtils.FirstSpecialPower(card);
		if(power)
		{
			float powerTime = power.Prototype().recharge;
			float charge = power.GetCurrentCharge();
			// Clamping keeps percent between 0 and 1.
			charge = Mathf.Clamp(charge, 0f, powerTime);
			percent = charge / powerTime;
			return true;
		}
		percent = 0;
		return false;
	}


	/// <summary>
	/// Restarts updating after the owner spends the power, so the bar empties and refills again.
	/// </summary>
	private bool HandlePowerUsed(PowerUsedEvent evt)
	{
		GameObject owner = evt.Power().Owner();
		if(owner == Card)
		{
			if(!evt.Power().GetPassive() &&
				!CardUtils.IsStandardPower(Card, evt.Power()))
			{
				_updateActive = true;
			}
		}
		return false;
	}

}
