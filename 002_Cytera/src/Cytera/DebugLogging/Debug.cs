namespace Cytera.DebugLogging
{
    /// <summary>
    /// Named by an alias in the resource nodes, which log through GameLog and the engine's Debug.
    /// </summary>
    public static class Debug
    {
    }
}
