/// <summary>
/// Change that records an in-app purchase with the player's IAP manager and sends the item's
/// prototype id as inAppId.
/// </summary>
public class RegisterInAppPurchaseChange : IPlayerChange
{
    private InAppPurchaseInstance _inAppItem;

    public RegisterInAppPurchaseChange(InAppPurchaseInstance inAppItem)
    {
        _inAppItem = inAppItem;
    }

    protected override void DoExecute()
    {
        GameManager.Player.IAPManager().RegisterPurchase(_inAppItem);
    }

    protected override string JsonKey()
    {
        return "registerInAppPurchase";
    }

    protected override void DoGenerateJson()
    {
        // The prototype id, not the instance, is what identifies the item in the JSON.
        dataNode["inAppId"] = _inAppItem.GetPrototypeId();
    }
}
