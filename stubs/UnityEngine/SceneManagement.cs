// Stand-in for the game engine's UnityEngine.SceneManagement namespace: two game files import it and use nothing in it.
namespace UnityEngine.SceneManagement
{
    /// <summary>A namespace without types would not exist for the game's assembly, so it holds this one.</summary>
    internal static class NamespaceMarker
    {
    }
}
