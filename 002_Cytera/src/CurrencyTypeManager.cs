using UnityEngine;
using Cytera.MobileNetwork;

/**
 * Manager to house all of the functionality for a type of currency.
 * One manager would house gold, a second manager would house gems, etc.
 */
public class CurrencyTypeManager
{
    private int _amount;
    private CurrencyType _currencyType;
    public OnCompleteDelegate OnCurrencyRequired;
    public CurrencyUpdatedDelegate OnCurrencyUpdated;

    public CurrencyTypeManager(CurrencyType type)
    {
        _currencyType = type;
    }

    public void SetAmount(int amount)
    {
        _amount = amount;
    }

    public int Current { get { return _amount; } }

    /**
     * Check if the player has enough currency for a transaction.
     *
     * @param   delta       How much the player needs (as negative value).
     * @param   alert       Flag to "alert" the currency required dialog.
     * @param   onComplete  Optional. Function to call when the currency required dialog is cleared.
     * @param   itemKey     Optional. If specified, what item the player is looking to purchase which requires currency.
     * @param   allowStore  Flag to let the player visit the store as an option from the currency required display
     *
     * @return  true if the player has enough currency (including just enough), false otherwise
     */
    public bool CheckCurrency(int delta, bool alert = false, OnCompleteDelegate onComplete = null, string itemKey = null, bool allowStore = true)
    {
        // Delta is expected to be negative, so "enough" means the balance after applying it stays
        // at zero or above. With 50 and -50 this gives 0, which counts as enough.
        bool hasEnough = (_amount + delta >= 0);

        if (!hasEnough && alert)
        {
            // This is the shortfall. With 30 held and a cost of -50, the sum is -20, and the
            // dialog is told 20 more are needed.
            int total = Mathf.Abs(_amount + delta);
            GameManager.EventManager.QueueEvent(new CurrencyRequiredEvent(_currencyType, total, allowStore, onComplete, itemKey));
        }

        return hasEnough;
    }

    /**
     * Apply a change in currency.
     *
     * @param   delta   How much to apply (as a positive or negative value).
     */
    public void ModifyCurrency(int delta)
    {
        // Only negative deltas are checked. Positive deltas are always added in full, and no upper
        // cap is applied here.
        if (delta < 0 && !CheckCurrency(delta))
        {
            throw new System.ApplicationException("[CurrencyManager] Cannot reduce " + _currencyType + " below 0");
        }

        // An update event is queued for every change, including a delta of zero, and it carries
        // the delta rather than the new total.
        _amount += delta;
        GameManager.EventManager.QueueEvent(new CurrencyUpdatedEvent(_currencyType, delta));
    }
}
