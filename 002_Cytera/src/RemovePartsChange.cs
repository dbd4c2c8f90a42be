/// <summary>
/// Change that removes a whole parts set from the inventory's parts container and reports the set's
/// prototype id and quantity.
/// </summary>
public class RemovePartsChange : IPlayerChange
{
    private PartsSet _partSet;

    public RemovePartsChange (PartsSet partSet)
    {
        _partSet = partSet;
    }

    protected override void DoExecute()
    {
        GameManager.Player.InventoryManager().Parts().Remove(_partSet);
    }

    protected override string JsonKey()
    {
        return "removePart";
    }

    protected override void DoGenerateJson()
    {
        dataNode["partPrototypeId"] = _partSet.GetPrototypeId();
        // The quantity is read when the JSON is generated, not at construction.
        dataNode["quantity"] = _partSet.GetQuantity();
    }
}
