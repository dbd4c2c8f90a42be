/// <summary>
/// The two sides of a battle. The other names are the ones the battle scripts use for the same two sides.
/// </summary>
public enum ArmyType
{
    PLAYER,
    NPC,
    PLAYER1 = PLAYER,
    Player = PLAYER,
    PC = PLAYER,
    TOON = PLAYER,
    hero = PLAYER,
    JUNIOR = PLAYER,
    Enemy = NPC,
    BANNER = NPC
}
