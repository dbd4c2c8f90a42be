// Stand-in for the game-services plug-in's AGSPlayerClient: no player is signed in here.
using System;

public static class AGSPlayerClient
{
    public static event Action<bool> OnSignedInStateChangedEvent;
    public static event Action<AGSPlayer> PlayerReceivedEvent;
    public static event Action<string> PlayerFailedEvent;

    public static bool IsSignedIn()
    {
        return false;
    }

    /// <summary>
    /// Fails at once: there is no signed-in player.
    /// </summary>
    public static void RequestLocalPlayer()
    {
        if (PlayerFailedEvent != null)
        {
            PlayerFailedEvent("not signed in");
        }
    }
}
