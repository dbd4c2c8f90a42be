using System.Collections.Generic;

/// <summary>
/// An item that can be trained with consumables.
/// </summary>
public interface ITrainable
{
    int GetLevel();

    string GetComparatorId();

    List<string> GetComparatorTags();

    IPlayerChange GetTrainingPerformedChange(int xp);
}
