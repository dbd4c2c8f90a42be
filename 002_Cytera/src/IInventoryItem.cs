/// <summary>
/// Anything the player holds and a card view can show: cards, parts, packs.
/// </summary>
public interface IInventoryItem
{
    string GetInstanceId();

    string GetName();

    /// <summary>
    /// Key under which the item is marked as seen.
    /// </summary>
    string SeenKey();
}
