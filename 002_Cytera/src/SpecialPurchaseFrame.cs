/*
 * Fills the special-offer banner of a store listing with a localized headline, a button text key,
 * an event image and a countdown. Missing advert text or images are logged and those parts are
 * left as they were. Because the button widget is overridden, Activate binds it again to the
 * PurchaseItemFrame on the same GameObject.
 */
using Cytera.Core;
using System;
using UnityEngine;

public class SpecialPurchaseFrame : MonoBehaviour
{
    public UITexture eventImage;
    public UILabel bannerMessage;
    public UISprite bannerBackground;

    public HudCountdownWidget countdownWidget;
    public ButtonWidgetAdapter button;
    
    public void Activate(IPurchasableItem storeItem)
    {

        System.Collections.Generic.List<string> adverts = storeItem.GetAdvertText();
        // Needs at least two advert entries: the first is a text key for the banner, and the
        // second becomes the button's unlock text key.
        if (adverts == null || adverts.Count < 2)
        {
            GameLog.LogError("[SpecialPurchaseFrame] Store item " + storeItem.GetPrototypeId() + " did not have enough advert text values");
        }
        else
        {
            bannerMessage.text = GameManager.TextManager.GetText(adverts[0]);
            button._UnlockLocKey = adverts[1];
        }

        System.Collections.Generic.List<string> images = storeItem.GetAdvertImages();
        if(images == null || images.Count < 1)
        {
            GameLog.LogError("[SpecialPurchaseFrame] Store item " + storeItem.GetPrototypeId() + " did not have enough advert image values");
        }
        else
        {
            // The first advert image names a texture in MissionImages; load failures are only
            // logged.
            TextureResourceId texId = new TextureResourceId(images[0], "MissionImages", TextureResourceId.Size.Normal);

            NGUITextureUtils.ReplaceTexture(eventImage, texId).WithErrorHandler((id, errorMSG, timedOut, ex) =>
            {
                GameLog.LogAlways("[SpecialPurchaseFrame] Could not load event image: " + errorMSG);
            });
        }

        if(storeItem.ShowCountdown() && storeItem is StoreItemInstance)
        {
            StoreItemInstance item = storeItem as StoreItemInstance;
            countdownWidget.SetTimer(item.GetSecondsRemaining());
        }
        else
        {
            countdownWidget.SetTimer(0);
        }

        //Since widget is overridden, reapply the create button action
        PurchaseItemFrame frame = gameObject.GetComponent<PurchaseItemFrame>();
        // Without a PurchaseItemFrame on this object, the button keeps whatever handler it already
        // had.
        if(frame != null)
        {
            button.SetHandler(frame.HandleBuyClick);
        }
    }

    /// <summary>
    /// Reached by PurchaseItemFrame's SendMessage for locked items. Tints the banner and, when the
    /// button has been created, sets it to its locked state.
    /// </summary>
    public void SetFrameColor(Color color)
    {
        bannerBackground.color = color;

        //Set the button to looked, not greyed-out
        if(button.CreatedObject != null)
        {
            ButtonWidgetController widgetController = button.CreatedObject.GetComponent<ButtonWidgetSource>()._Button;
            widgetController.SetLock(true);
        }
    }
}
