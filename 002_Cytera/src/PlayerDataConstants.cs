/// <summary>
/// Shared player data constants; HELPER_FRIEND is the Ally helper type.
/// </summary>
public static class PlayerDataConstants
{
    public const HelperType HELPER_FRIEND = HelperType.Ally;
}
