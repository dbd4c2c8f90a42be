/*
 * Saves every squad. The constructor adds one change per squad, giving each its index in the
 * player's squad list, in list order.
 */
using System.Collections.Generic;

public class SaveSquadTransaction : IPlayerTransaction
{
    public SaveSquadTransaction() : base(false)
    {
        List<SquadInstance> squads = GameManager.Player.SquadManager().GetSquads();
        for (int i = 0; i < squads.Count; i++)
            AddChange(new SaveSquadChange(i, squads[i]));
    }

    protected override string JsonKey()
    {
        return "saveSquad";
    }

    protected override void DoGenerateJson()
    {
    }
}
