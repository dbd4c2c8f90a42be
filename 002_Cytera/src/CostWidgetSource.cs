/*
 * Renders a price as a currency sprite next to a text label. Every SetCost overload ends in the
 * string version. That version adds an optional localized prefix, writes the text and picks the
 * sprite. When the currency has no sprite name, it shifts the label left from the label's first
 * recorded position.
 */
using UnityEngine;

public class CostWidgetSource : MonoBehaviour
{
    // Public Variable
    //------------------------------
    public UISprite CurrencyImage;
    public UILabel CostAmount;    
    /// <summary>
    /// The first SetCost call overwrites this with the label's local position, so a value set in
    /// the Inspector does not survive.
    /// </summary>
    public Vector3 _initPosition;

    private bool _initPositionDirty = true; //Calculate this on first call for costing

    //------------------------
    public void SetCost(CurrencyType currency, int cost, bool useLabel)
    {
        SetCost(currency, cost.ToString(), useLabel);
    }

    public void SetCost(CurrencyType currency, float cost, bool useLabel = false)
    {
        // Real money keeps two decimals, so 4.5 becomes "4.50". Other currencies are floored to a
        // whole number, so 4.9 becomes "4".
        string targetcost = currency == CurrencyType.RealMoney ? cost.ToString("0.00"): Mathf.FloorToInt(cost).ToString();
        SetCost(currency, targetcost, useLabel);
    }

    public void SetCost(CurrencyType currency, string costStr, bool useLabel = false)
    {
        if(useLabel)
        {
            costStr = GameManager.TextManager.GetText("GENERIC_LABEL_COST") + " " + costStr;
        }

        // This must run before the label moves below, so the recorded base position is the
        // untouched one and later shifts never add up.
        SetInitPosition();

        CostAmount.text = costStr;

        if (CurrencyImage != null)
        {
            string currencySprite = HudConstants.GetCurrencySprite(currency);

            CurrencyImage.spriteName = currencySprite;

            if(currencySprite == string.Empty)
            {    
                // Shifts the label by half the sprite width from the base position; a 40-wide
                // sprite moves it 20 units left.
                CostAmount.transform.localPosition = _initPosition + (Vector3.left * CurrencyImage.width * .5f); 
            }
            else
            {
                CostAmount.transform.localPosition = _initPosition;
            }
        }
    }

    private void SetInitPosition()
    {
        if(_initPositionDirty)
        {
            _initPosition = CostAmount.transform.localPosition;
            _initPositionDirty = false;
        }
    }
}
