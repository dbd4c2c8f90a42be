/*
 * Fills the sale banner of a store listing with a localized headline, an optional regular price, a
 * countdown and the currency icon. SetFrameColor tints the banner and price backgrounds.
 */
using Cytera.Core;
using System;
using UnityEngine;

public class SalePurchaseFrame : MonoBehaviour 
{
    public UILabel bannerMessage;
    public UISprite bannerBackground;

    public HudCountdownWidget countdownWidget;

    public GameObject regularPriceContainer;
    public UITable regularPriceTable;
    public UILabel priceLabel;
    public UISprite priceCurrency;
    public UISprite priceBackground;

    public void Activate(IPurchasableItem storeItem)
    {
        System.Collections.Generic.List<string> adverts = storeItem.GetAdvertText();
        // The first advert entry is a text key for the banner. A second entry fills the regular
        // price as literal text; without it, the price container is hidden. An empty or null list
        // only logs an error.
        if(adverts == null || adverts.Count < 1)
        {
            GameLog.LogError("[SalePurchaseFrame] Store item " + storeItem.GetPrototypeId() + " did not have enough advert text values");
        }
        else
        {
            bannerMessage.text = GameManager.TextManager.GetText(adverts[0]);

            if(adverts.Count == 1) 
            {
                regularPriceContainer.SetActive(false);
            }
            else
            {
                priceLabel.text = adverts[1];
            }
        }

        // Only StoreItemInstance items that ask for a countdown get their remaining seconds; all
        // others get 0.
        if(storeItem.ShowCountdown() && storeItem is StoreItemInstance)
        {
            StoreItemInstance item = storeItem as StoreItemInstance;
            countdownWidget.SetTimer(item.GetSecondsRemaining());
        }
        else
        {
            countdownWidget.SetTimer(0);
        }

        string currencySprite = HudConstants.GetCurrencySprite(storeItem.GetCurrency());
        // An empty sprite name keeps the sprite already set.
        if(!string.IsNullOrEmpty(currencySprite)) 
        {
            priceCurrency.spriteName = currencySprite;
        }

        // Makes the table lay out its children again after the price text changes.
        regularPriceTable.repositionNow = true;
    }

    public void SetFrameColor(Color color)
    {
        bannerBackground.color = color;
        priceBackground.color = color;
    }
}
