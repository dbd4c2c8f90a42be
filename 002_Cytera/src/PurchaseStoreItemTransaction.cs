/*
 * Buys a store item. The constructor marks the purchase immediate with a spinner. It charges the
 * item's cost in its currency and registers the purchase. Without network mode, reward changes are
 * built from the item's pack prototype at once; otherwise they are read from the server reply. A
 * specific bounty-shop validation error invalidates the purchase. After the response, the spend is
 * logged with labels chosen by store type.
 */
using SimpleJSON;
using System.Collections.Generic;
using Cytera.Core;

public class PurchaseStoreItemTransaction : IRewardableTransaction
{
    private StoreItemInstance _storeItem;

    /// <summary>
    /// The base is given false, but the constructor then sets immediate to true.
    /// </summary>
    public PurchaseStoreItemTransaction(StoreItemInstance storeItem) : base(false)
    {
        // All these purchases are immediate, so we throw a spinner and handle the results
        _immediate = true;
        _loadingSpinner = true;

        _storeItem = storeItem;
        // Add cost change
        IPlayerChange currencyChange = CurrencyManager.CreateCurrencyChange(storeItem.CurrencyType, -storeItem.Cost);
        AddChange(currencyChange);
        AddChange(new RegisterStorePurchaseChange(_storeItem));

        if (!Configure.GetBool("NETWORK_MODE", false))
        {
            PackPrototype proto = GameManager.DataManager.GetPack(storeItem.Pack, true);
            // Offline, the pack's reward stands in for the server's reward list.
            List<IPlayerChange> rewardChanges = GameManager.RewardManager.GetChangesForReward(proto.reward);
            AddRewardChange(rewardChanges);
        }
    }

    protected override void DoProcessServerResponse(JSONNode data)
    {
        // Server rewards are added and executed as they are read.
        ReadRewardsFromServer(data);
    }

    protected override string JsonKey()
    {
        return "purchaseStoreItem";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["storeItemId"] = _storeItem.GetPrototypeId();
    }

    public override bool DoProcessValidationError(int code, string error)
    {
        // Only code 418 from the bounty shop, with a message containing "not enough pvp money" in
        // any letter case, invalidates; any other error leaves the purchase valid.
        if (code == 418 && _storeItem.StoreType == StoreType.BountyShop && error.ToLower().Contains("not enough pvp money"))
        {
            Invalidate();
            return true;
        }
        return false;
    }

    public override void ExecutePostResponseAnalytics()
    {
        string eventId = "buy_pack";
        string flowType = "CardShop";
        string itemType = "durable";
        // Store types without a case keep the defaults set above.
        switch (_storeItem.StoreType)
        {
            case StoreType.CardShop: eventId = "buy_pack"; flowType = "card_shop"; break;
            case StoreType.BountyShop: eventId = "buy_bounty"; flowType = "bounty_shop"; break;
            // Shields are logged as consumable, and all other types as durable.
            case StoreType.ShieldsShop: eventId = "buy_shield"; flowType = "shield_shop"; itemType = "consumable"; break;
        }
        GameAnalytics.LogInAppCurrencyAction(_storeItem.CurrencyType, -_storeItem.Cost, itemType, _storeItem.GetPrototypeId(), eventId, flowType);
    }
}
