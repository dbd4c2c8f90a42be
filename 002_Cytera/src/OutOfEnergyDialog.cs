/*
 * Offers an energy refill for a configured cost and currency. SetType loads the cost and currency
 * and marks the dialog dirty. Update then applies the cost and picks the title on the next frame,
 * so SetType must run before the dialog shows the right values. Buying queues a refill transaction
 * and closes the dialog once that transaction completes.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class OutOfEnergyDialog : ConstructedCostButtonDialog
{
    private OutOfXType _outOfType;

    public override bool BackButtonClosesDialog { get { return true; } }

    protected override void AfterStart()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleLeftButton);
        DialogComp.RightButtonWidget.SetHandler(HandleRightButton);
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "OUT_OF_ENERGY_BUTTON_NO");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "OUT_OF_ENERGY_BUTTON_YES");
        DialogComp.SetBodyTextByKey("OUT_OF_ENERGY_BODY");
    }

    public void SetType(OutOfXType type)
    {
        _outOfType = type;
        _dirty = true;
        _cost = GameManager.DataManager.GetPropAsInt("EnergyRefillCost");
        _currency = GameManager.DataManager.GetPropAsCurrency("EnergyRefillCurrency");
    }

    private void Update()
    {
        if (_dirty)
        {
            _dirty = false;
            SetCost(_currency, _cost);
            // Buy mode gets its own title; every other type shows the standard out-of-energy
            // title.
            if (_outOfType == OutOfXType.Buy)
            {
                DialogComp.TitleWidget.SetTitleByKey("OUT_OF_ENERGY_TITLE_BUY");
            }
            else
            {
                DialogComp.TitleWidget.SetTitleByKey("OUT_OF_ENERGY_TITLE");
            }
        }
    }

    private void HandleLeftButton()
    {
        CloseDialog(true);
    }

    private void HandleRightButton()
    {
        // The cost is checked as a negative amount. CheckShow is passed as the follow-up callback.
        if (GameManager.Player.CurrencyManager().CheckCurrency(_currency, -_cost, true, CheckShow))
        {
            BuyEnergyRefillTransaction transaction = new BuyEnergyRefillTransaction();
            transaction.OnClientComplete = OnPurchase;

            GameManager.TransactionManager.QueueTransaction(transaction);
        }
    }

    /// <summary>
    /// Re-checks the balance. It shows the dialog again if the refill is now affordable; otherwise
    /// it closes the dialog.
    /// </summary>
    private void CheckShow()
    {
        if (GameManager.Player.CurrencyManager().CheckCurrency(_currency, -_cost))
        {
            Show();
        }
        else
        {
            CloseDialog(true);
        }
    }
    
    private void OnPurchase(IPlayerTransaction tran)
    {
        GameManager.EventManager.QueueEvent(new FullScreenTextEvent("ENERGY_PURCHASED", FlyText.Style.BONUS));
        CloseDialog(true);
    }
}
