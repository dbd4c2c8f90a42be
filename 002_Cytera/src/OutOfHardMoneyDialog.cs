/*
 * Offers one hard-currency in-app product when the player lacks enough, with store-or-decline, buy
 * and close buttons. SetAmountRequired picks the product and must be called before Start, which
 * throws otherwise. Start then fills the texts from the product's amount and price. When the age
 * gate allows it, showing the dialog also opens a native disclaimer, and declining that disclaimer
 * acts like the left button. Completing the purchase closes the dialog.
 */
using UnityEngine;
using System;
using Cytera.Valrevex.Common;
using Cytera.MobileNetwork;
using Cytera.Core;

public class OutOfHardMoneyDialog : ConstructedTwoButtonDialogWithImageClosable
{
    public override bool BackButtonClosesDialog { get { return true; } }

    private InAppPurchaseInstance _purchase = null;
    /// <summary>
    /// False while a purchase request is pending. It is reset by the cancel callback and by
    /// ClearState.
    /// </summary>
    private bool _purchaseActive = true;
    private bool _allowStore = true;


    void OnEnable()
    {
        if (DialogComp != null)
        {
            // Skipped when the component has not been assigned.
            DialogComp.TitleWidget.OnlyConstructOnce = true;
        }
    }

    public override void ClearState()
    {
        base.ClearState();
        _purchaseActive = true;
    }

    void Start()
    {
        if(_purchase == null)
        {
            throw new System.ApplicationException("[OutOfHardMoneyDialog] Failed to set purchase desired");
        }

        NGUITextureUtils.ReplaceTexture(DialogComp.Image, new Cytera.Core.TextureResourceId("motdImageBobaFett", "MissionImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        DialogComp.LeftButtonWidget.SetHandler(HandleLeftButton);
        DialogComp.RightButtonWidget.SetHandler(HandleRightButton);
        DialogComp.CloseButtonAdapter.SetHandler(HandleCancelButton);
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock,
            _allowStore ? "OUT_OF_GEMS_BUTTON_GEM_STORE" : "OUT_OF_GEMS_BUTTON_NO");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "OUT_OF_GEMS_BUTTON_YES");
        DialogComp.TitleWidget.SetTitleByKey("OUT_OF_GEMS_TITLE");
        // The tokens are set before OUT_OF_GEMS_BODY is fetched, so the body shows the granted
        // amount and the formatted price.
        GameManager.TextManager.SetTokenValue("OutOfGemsGranted", _purchase.HardMoney.ToString());
        GameManager.TextManager.SetTokenValue("OutOfGemsCost", _purchase.GetFormattedPrice());
        string bodyStr = GameManager.TextManager.GetText("OUT_OF_GEMS_BODY", true);
        // Players flagged as kids get an extra paragraph after a blank line.
        if (GameManager.AgeGateManager.IsKid())
        {
            bodyStr += "\n\n";
            bodyStr += GameManager.TextManager.GetText("OUT_OF_GEMS_BODY_KIDS", true);
        }
        DialogComp.SetBodyText(bodyStr);
    }

    public void SetAllowStore(bool allowStore)
    {
        _allowStore = allowStore;
    }

    public void SetAmountRequired(int amountRequired)
    {
        // Keeps only the products that grant hard money, in the order GetItems returns them.
        var allHardPurchases = GameManager.Player.IAPManager().GetItems().FindAll(obj => obj.HardMoney > 0);
        // Takes the first product that grants strictly more than required. With 50, 100 and 500
        // listed and 100 required, 500 is chosen.
        _purchase = allHardPurchases.Find(obj => obj.HardMoney > amountRequired);
        if (_purchase == null)  //none was found that satisfied the formula, grab the biggest one we can find instead
        {
            // Falls back to the last product in list order: for example, 500 when 600 is required.
            _purchase = allHardPurchases[allHardPurchases.Count - 1];
        }
    }

    private void HandleCancelButton()
    {
        CloseDialog(true);
    }

    private void HandleLeftButton()
    {
        if (_allowStore)
        {
            // Opens the in-app shop only when store access is allowed; the dialog closes in both
            // cases.
            var uiState = new StoreState(StoreType.InAppShop, string.Empty, SceneContextManager.CurrentContent);
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(uiState, false));
        }

        CloseDialog(true);
    }

    private void HandleRightButton()
    {
        if(_purchaseActive)
        {
            _purchaseActive = false;
            // The flag is cleared before the purchase call, so repeated taps cannot start a second
            // purchase.
            InAppShopService shopSvc = (InAppShopService)Cytera.Core.ServiceLocator.GetService<Cytera.Core.IInAppShopService>(true);
            shopSvc.Purchase(_purchase.ProductId, OnPurchase, OnCancelPurchase);

			GameAnalytics.LogOutOfHardMoneyWithConfirm();
        }
    }

    private void OnPurchase(IPlayerTransaction tran)
    {
        _purchase.ShowPurchaseFullText();
        CloseDialog(true);
    }

    private void OnCancelPurchase()
    {
        _purchaseActive = true;
    }

    protected override void DoShow()
    {
        base.DoShow();

        if (GameManager.AgeGateManager.IsIapGateAllowed())
        {
            Cytera.Core.ServiceLocator.GetService<Cytera.Core.IPlatformService>(false).ShowNativeDialog(
                GameManager.TextManager.GetText("OFT_DISCLAIMER_TITLE"),
                GameManager.TextManager.GetText("OFT_DISCLAIMER_BODY"),
                GameManager.TextManager.GetText("OFT_DISCLAIMER_CANCEL"),
                GameManager.TextManager.GetText("OFT_DISCLAIMER_CONFIRM"), (bool dialogResult) => 
                {
                    Cytera.Core.GameLog.Log("StoreState activate shop:" + dialogResult, "DEFAULT");
                    // Declining goes through HandleLeftButton, so it opens the store when that is
                    // allowed and then closes the dialog.
                    if (!dialogResult)  //cancel gate
                    {
                        HandleLeftButton();
                    }
                    else //ask gatekeeper for passcode to proceed
                    {
                        GameManager.AgeGateManager.ConfirmIapGate();
                    }
                });
        }
    }
}
