/*
 * Holds the player's currency balances, one CurrencyTypeManager per CurrencyType, and moves them
 * between saved JSON, server status replies and in-game spending checks. LoadData and AsData use
 * the same three keys, so saved data round-trips. ProcessCommandData compares server-reported
 * balances with the local ones and overwrites any that differ. Spending checks and changes are
 * delegated to the per-type manager, and CreateCurrencyChange builds the matching player-change
 * object for a delta.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx;
using SimpleJSON;

/*==============================================================================
    CurrencyManager
==============================================================================*/
public class CurrencyManager : ITransactionBatchListener, IPlayerData
{
	private Dictionary<CurrencyType, CurrencyTypeManager> _currencies = new Dictionary<CurrencyType, CurrencyTypeManager>();

    public CurrencyManager()
	{
		// A manager is created for every enum value, so the dictionary lookups below never miss
		// for a defined CurrencyType.
		foreach(CurrencyType curType in Enum.GetValues(typeof(CurrencyType)))
		{
			_currencies[curType] = new CurrencyTypeManager(curType);
		}
	}	
	
	/*===========================================================================*/
	public void LoadData(JSONNode data)
	{
		_currencies[CurrencyType.SoftMoney].SetAmount(data["softMoney"].AsInt);
		_currencies[CurrencyType.HardMoney].SetAmount(data["hardMoney"].AsInt);
		_currencies[CurrencyType.PvpMoney].SetAmount(data["pvpMoney"].AsInt);
	}	

	public object AsData()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		
		data["hardMoney"] = HardMoney;
		data["softMoney"] = SoftMoney;
		data["pvpMoney"] = PvpMoney;

		return data;
	}

	/*===========================================================================*/
	public void ProcessCommandData(JSONNode data)
	{
		// Hard and soft money are only reconciled with the server while no transactions wait in
		// the server queue; otherwise the local values are left as they are. Pvp money is
		// reconciled on every reply.
		if(GameManager.TransactionManager.ServerQueueCount() == 0)
		{
			TestServerCurrency(CurrencyType.HardMoney, data["status"]["hardMoney"].AsInt);
			TestServerCurrency(CurrencyType.SoftMoney, data["status"]["softMoney"].AsInt);
		}
		TestServerCurrency(CurrencyType.PvpMoney, data["status"]["pvpMoney"].AsInt);
	}

	/*===========================================================================*/
	private void TestServerCurrency(CurrencyType type, int amount)
	{
		// Logs and overwrites only when the values differ, so matching balances produce no log
		// line.
		if(amount != _currencies[type].Current)
		{
			Cytera.Core.GameLog.Log(string.Format("[CurrencyManager] Resetting currency {0} from {1} to {2}", 
				type.ToString(), _currencies[type].Current.ToString(), amount.ToString()), "DEFAULT");
			_currencies[type].SetAmount(amount);
		}
	}

	/*===========================================================================*/
	public bool CheckCurrency(CurrencyType currencyType, int delta, bool alert = false, OnCompleteDelegate onComplete = null, bool allowStore = true)
	{
		// The delta's sign is passed through unchanged. The item overloads below negate the cost,
		// so a purchase is checked as a withdrawal.
		return _currencies[currencyType].CheckCurrency(delta, alert, onComplete, null, allowStore);
	}

	/*===========================================================================*/
	public bool CheckCurrency(StoreItemInstance storeItem, bool alert = false, OnCompleteDelegate onComplete = null, bool allowStore = true)
	{
		// The store item's prototype id is forwarded as well; the other overloads pass null there.
		return _currencies[storeItem.CurrencyType].CheckCurrency(-storeItem.Cost, alert, onComplete, storeItem.GetPrototypeId(), allowStore);
	}

	/*===========================================================================*/
	public bool CheckCurrency(Recipe recipe, bool alert = false, OnCompleteDelegate onComplete = null, bool allowStore = true)
	{
		return _currencies[recipe.CurrencyType()].CheckCurrency(-recipe.CurrentCost(), alert, onComplete, null, allowStore);
	}
	

	/*===========================================================================*/
	public void ModifyCurrency(CurrencyType currencyType, int delta)
	{
		_currencies[currencyType].ModifyCurrency(delta);
	}

	/*===========================================================================*/
	public int SoftMoney				{ get { return _currencies[CurrencyType.SoftMoney].Current; } }
	public int HardMoney				{ get { return _currencies[CurrencyType.HardMoney].Current; } }
	public int PvpMoney					{ get { return _currencies[CurrencyType.PvpMoney].Current; } }

	/*===========================================================================*/
	public static IPlayerChange CreateCurrencyChange(CurrencyType currencyType, int delta)
	{
		// Only the three handled types are accepted; any other enum value throws.
		IPlayerChange change = null;
		
		if(currencyType == CurrencyType.SoftMoney)
		{
			change = new ModifySoftMoneyChange();
			(change as ModifySoftMoneyChange).SetDelta(delta);
		}
		else if(currencyType == CurrencyType.HardMoney)
		{
			change = new ModifyHardMoneyChange();
			(change as ModifyHardMoneyChange).SetDelta(delta);
		}
		else if(currencyType == CurrencyType.PvpMoney)
		{
			change = new ModifyPvpMoneyChange();
			(change as ModifyPvpMoneyChange).SetDelta(delta);
		}
		else
		{
			throw new ApplicationException("[CurrencyManager] Unknown currency type: " + currencyType);
		}
		
		return change;
	}
}
