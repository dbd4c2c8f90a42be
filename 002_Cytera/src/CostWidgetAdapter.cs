/*
 * Forwards price display requests to the CostWidgetSource on this object or a child. AfterAwake
 * finds and caches the source and tints its cost label with _HighlightColor. Each SetCost overload
 * turns its input into a string and passes it on with the currency and the useLabel flag. Calls
 * made while no source exists are ignored.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class CostWidgetAdapter : BaseConstructorComponent
{
    #region WIDGET_METHODS

    //------------------------

    private CostWidgetSource _source;

    /// <summary>
    /// This color is applied once, in AfterAwake. Changing it later does not recolor the label.
    /// </summary>
    public Color _HighlightColor = new Color(6f / 255f, 45f / 255f, 166f / 255f, 1f);

    #endregion

    #region UNITY_METHODS

    //----------------------

    protected override void AfterAwake()
    {
        if(!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[CostWidgetAdapter] Adapter on GameObject {0} could not find CostWidgetSource", gameObject.name));
        }
        else
        {
            _source.CostAmount.color = _HighlightColor;
        }
    }
    #endregion

    //----------------------

    #region WIDGET_METHODS

    /// <summary>
    /// Overloaded SetCost methods
    /// </summary>
    /// <param name="item"></param>
    /// <param name="useLabel"></param>
    public void SetCost(IPurchasableItem item, bool useLabel = false)
    {
        // The Unity object test treats a destroyed source as missing. The item supplies both the
        // currency and a price that is already formatted.
        if(_source)
            _source.SetCost(item.GetCurrency(), item.GetFormattedPrice(), useLabel);
    }

    public void SetCost(CurrencyType currency, int cost, bool useLabel = false)
    {
        if(_source)
            _source.SetCost(currency, cost.ToString(), useLabel);
    }

    public void SetCost(CurrencyType currency, float cost, bool useLabel = false)
    {
        // Converted with the default ToString, so the source's float overload and its two-decimal
        // and floor formatting are not used here; 4.5 arrives as "4.5".
        if(_source)
            _source.SetCost(currency, cost.ToString(), useLabel);
    }

    public void SetCost(CurrencyType currency, string cost, bool useLabel = false)
    {
        if(_source)
            _source.SetCost(currency, cost, useLabel);
    }

    //-----------
    private bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<CostWidgetSource>();
        }

        return (_source != null);
    }


    #endregion

}
