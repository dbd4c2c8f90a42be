// Stand-in for the game-services plug-in's AGSPlayer: a signed-in player. No one signs in here, so none is made.
public class AGSPlayer
{
    public string playerId;
}
