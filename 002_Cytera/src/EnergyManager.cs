using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/**
 * Manager to house all of the functionality for the player's energy.
 */
public class EnergyManager : ITransactionBatchListener, IPlayerData, IUpdateListener
{
    public long UPDATE_FREQUENCY;
    private int _currentEnergy;
    private int _maxEnergy;
    private long _lastEnergyRefresh;

    //Once the server has acknowledged recharge, turn this on.  Activated by login manager
    private bool _rechargeOn;
    private bool _refreshValuesFromServer;

    public void LoadData(JSONNode data)
    {
        // The property holds seconds, and it is turned into milliseconds to match the server
        // timestamps. For example, 300 seconds gives 300000.
        UPDATE_FREQUENCY = System.Convert.ToInt64(1000f * GameManager.DataManager.GetPropAsFloat("EnergyUpdateTimeSecs", true));
        _currentEnergy = data["current"].AsInt;
        _maxEnergy = data["max"].AsInt;
        _lastEnergyRefresh = data["lastEnergyRefreshTimestamp"].AsLong;
        // A missing or zero timestamp starts the recharge clock at the current server time, so
        // energy is not handed out for an elapsed period that never happened.
        if (_lastEnergyRefresh == 0)
        {
            _lastEnergyRefresh = NetworkUtils.Instance.ServerTime;
        }
    }

    public object AsData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["current"] = CurrentEnergy;
        data["max"] = MaxEnergy;
        data["lastEnergyRefreshTimestamp"] = _lastEnergyRefresh;
        return data;
    }

    /**
     * Check if the player has enough Energy for a transaction.
     *
     * @param   deductor     IEnergyDeductor used to calculate energy cost 
     * @param   alert       Flag to "alert" the energy required dialog.
     * 
     * @return  true if the player has enough Energy (including just enough), false otherwise
     */
    public bool CheckEnergy(IEnergyDeductor deductor, bool alert = false, OnCompleteDelegate onComplete = null)
    {
        return CheckEnergy(-deductor.EnergyCost(), alert, onComplete);
    }

    /**
     * Check if the player has enough Energy for a transaction.
     *
     * @param   delta   How much the player needs (as negative value).
     * @param   alert       Flag to "alert" the energy required dialog.
     * @param   onComplete  Optional. Function to call when the energy required dialog is cleared.
     * @return  true if the player has enough Energy (including just enough), false otherwise
     */
    public bool CheckEnergy(int delta, bool alert = false, OnCompleteDelegate onComplete = null)
    {
        // This is the same rule as currency: delta is negative and just enough counts as enough.
        bool hasEnough = (_currentEnergy + delta >= 0);

        if (!hasEnough && alert)
        {
            GameManager.EventManager.QueueEvent(new EnergyRequiredEvent(onComplete));
        }

        return hasEnough;
    }

    /**
     * update the lastRefresh to prevent double refreshes
     *
     * @param   timestamp        server time when this refreshed lastHeal
     */
    public void UpdateLastRecharged(long timestamp)
    {
        _lastEnergyRefresh = timestamp;
    }

    /**
     * Apply a change in Energy.
     *
     * @param   delta   How much to apply (as a positive or negative value).
     */
    public void Modify(int delta, bool enableOverage = false)
    {
        if (delta < 0)
        {
            if (!CheckEnergy(delta))
            {
                throw new System.ApplicationException("[EnergyManager] Cannot reduce energy below 0");
            }

            // Deductions are never clamped, so the balance can only fall to exactly zero. Anything
            // lower throws above.
            _currentEnergy += delta;
        }
        else
        {
            _currentEnergy += delta;
            // Gains are capped at max unless enableOverage is set. With overage on, the current
            // value can stay above max, and FullRechargeAmount then becomes negative.
            if (!enableOverage && _currentEnergy > _maxEnergy)
            {
                _currentEnergy = _maxEnergy;
            }
        }
        // The event carries the requested delta, not the amount actually applied after the cap.
        GameManager.EventManager.QueueEvent(new EnergyUpdatedEvent(delta));
    }

    public void ModifyMax(int delta)
    {
        _maxEnergy += delta;
        // Zero is sent as the delta so listeners refresh without seeing any change to current
        // energy.
        GameManager.EventManager.QueueEvent(new EnergyUpdatedEvent(0));
    }

    public int CurrentEnergy { get { return _currentEnergy; } }
    public int MaxEnergy { get { return _maxEnergy; } }
    public int FullRechargeAmount { get { return MaxEnergy - CurrentEnergy; } }

    public int NextRechargeSecs()
    {
        // The timestamp is in milliseconds. Integer division truncates it first, so 4999 ms gives
        // 4 seconds.
        return Mathf.FloorToInt((float)(NextRechargeMillis() / 1000L));
    }

    public long NextRechargeMillis()
    {
        // This is the number of milliseconds until the next tick. It is clamped at zero, so a tick
        // that is overdue reads as 0.
        long count = _lastEnergyRefresh + UPDATE_FREQUENCY - NetworkUtils.Instance.ServerTime;
        return count > 0 ? count : 0;
    }
    public bool FullyCharged { get { return _currentEnergy >= _maxEnergy; } }

    //When the server confirms, we can turn on refreshes
    public void ActivateRefresh()
    {
        _rechargeOn = true;
    }

    public void PauseRefresh()
    {
        _rechargeOn = false;
    }

    public void OnUpdate()
    {
        if (_rechargeOn)
        {
            // While energy is full, the refresh time keeps being pushed to now. This way the first
            // recharge after spending waits a full period instead of firing at once.
            if (_currentEnergy < _maxEnergy)
            {
                if (NextRechargeMillis() <= 0)
                {
                    //Do a small refresh if we dont have enough
                    long elapsedTime = _lastEnergyRefresh + UPDATE_FREQUENCY - NetworkUtils.Instance.ServerTime;
                    // The first tick is always granted, plus one for each extra full period
                    // missed, and the total is capped at what is needed to fill up. For a 1000 ms
                    // period that is 2500 ms overdue, this gives 1 + 2 = 3. The timestamp is not
                    // updated here, so it relies on something else, such as UpdateLastRecharged,
                    // to avoid queuing again on the next frame.
                    int amount = Mathf.Min(FullRechargeAmount, 1 + Mathf.FloorToInt(Mathf.Abs((float)(elapsedTime / UPDATE_FREQUENCY))));
                    GameManager.TransactionManager.QueueTransaction(new EnergyRechargeTransaction(amount));
                }
            }
            else
            {
                _lastEnergyRefresh = NetworkUtils.Instance.ServerTime;
            }
        }
    }

    public void EnableRefreshFromServer()
    {
        _refreshValuesFromServer = true;
    }

    public void ProcessCommandData(JSONNode data)
    {
        // This is a one-shot sync. The flag is cleared before the values are read, so only the
        // first command response after enabling is applied.
        if (_refreshValuesFromServer)
        {
            _refreshValuesFromServer = false;
            int serverEnergy = data["status"]["currentEnergy"].AsInt;
            long serverLastEnergy = data["status"]["lastEnergyRefreshTimestamp"].AsLong;
            // Zero values are taken as absent, so a server report of exactly 0 energy is ignored
            // and the local value is kept.
            if (serverEnergy > 0 && serverLastEnergy > 0L)
            {
                _currentEnergy = serverEnergy;
                _lastEnergyRefresh = serverLastEnergy;
            }
        }

    }
}
