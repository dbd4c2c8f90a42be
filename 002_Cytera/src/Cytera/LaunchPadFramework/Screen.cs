namespace Cytera.LaunchPadFramework
{
    /// <summary>
    /// Named by an alias in files that use the engine's Screen directly.
    /// </summary>
    public static class Screen
    {
    }
}
