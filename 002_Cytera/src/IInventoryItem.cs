using Cytera.Core;

/// <summary>
/// Anything the player holds and a card view can show: cards, parts, packs.
/// </summary>
public interface IInventoryItem
{
    string GetInstanceId();

    string GetPrototypeId();

    string GetName();

    string Description();

    /// <summary>
    /// Key under which the item is marked as seen.
    /// </summary>
    string SeenKey();

    TextureResourceSwapper ApplyToTexture(UITexture tex, TextureResourceId.Size size);
}
