using System.Collections.Generic;

/// <summary>
/// Grants a fixed item (itemKey), or a random one matching the tier and tag filters when itemKey is
/// null. cardId -1 leaves the new card's id to the inventory.
/// </summary>
public class ChangeAddItemPrototype : ReadableChangePrototype
{
    public string itemKey;
    public int cardId = -1;
    public List<string> tierFilters = new List<string>();
    public List<string> tagFilters = new List<string>();
}
