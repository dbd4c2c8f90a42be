/// <summary>
/// What a ConditionChecker reads about the item it checks: the player's level and how often the
/// item was used.
/// </summary>
public interface IConditionDataSource
{
    int GetLevel();

    int GetNumberOfUses();
}
