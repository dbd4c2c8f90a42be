/// <summary>
/// Lists the two faction values, NEUTRAL and REBEL, in that order.
/// </summary>
public enum FactionType
{
    NEUTRAL,
    REBEL
}
