/// <summary>
/// Turn order a battle uses; the game manager prefab is given Rounds.
/// </summary>
public enum TurnType
{
    Alternating,
    Rounds
}
