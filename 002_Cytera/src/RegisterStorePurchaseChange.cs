/// <summary>
/// Change that records a store purchase with the player's store manager and sends the item's
/// prototype id as storeItemId.
/// </summary>
public class RegisterStorePurchaseChange : IPlayerChange
{
    private StoreItemInstance _storeItem;

    public RegisterStorePurchaseChange(StoreItemInstance storeItem)
    {
        _storeItem = storeItem;
    }

    protected override void DoExecute()
    {
        GameManager.Player.StoreManager().RegisterPurchase(_storeItem);
    }

    protected override string JsonKey()
    {
        return "registerStorePurchase";
    }

    protected override void DoGenerateJson()
    {
        // The prototype id, not the instance, is what identifies the item in the JSON.
        dataNode["storeItemId"] = _storeItem.GetPrototypeId();
    }
}
