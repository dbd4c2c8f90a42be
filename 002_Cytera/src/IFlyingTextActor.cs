using UnityEngine;

/// <summary>
/// A card's visual (paper doll or portrait) that shows queued flying text above it.
/// </summary>
public interface IFlyingTextActor
{
    void FlyText(string text, Color color);

    /// <summary>
    /// Whether the text is already queued; with substring, any queued text containing it counts.
    /// </summary>
    bool HasText(string text, bool substring = false);
}
