using System.Collections.Generic;
using Cytera.Core;

/// <summary>
/// An item that can be fed to a card in training for XP.
/// </summary>
public interface ITrainingConsumable : IConsumable
{
    int GetQuantity();

    int GetTrainingXP();

    /// <summary>
    /// Matched against the trainable's id for the matching-card bonus.
    /// </summary>
    string GetComparatorId();

    List<string> GetComparatorTags();

    List<string> GetComboTags();

    TextureResourceSwapper ApplyToTexture(UITexture tex, TextureResourceId.Size size);
}
