/*
 * Admin transaction that removes all of the player's part sets, taking the list from the
 * inventory's parts container at construction and queuing one RemovePartsChange per set.
 */
using System.Collections.Generic;

public class AdminSellAllPartsTransaction : IPlayerTransaction
{
    public AdminSellAllPartsTransaction() : base(false)
    {
        _immediate = true;
        SetContainer<PartsSet> setContainer = GameManager.Player.InventoryManager().Parts();
        List<PartsSet> parts = setContainer.GetAll();
        foreach (PartsSet inst in parts)
        {
            // Each change removes a whole set, and its JSON reports the set's quantity as it is
            // when the JSON is generated.
            RemovePartsChange removeParts = new RemovePartsChange(inst);
            AddChange(removeParts);
        }
    }

    protected override string JsonKey()
    {
        return "adminGetRich";
    }

    protected override void DoGenerateJson()
    {
    }
}
