/// <summary>
/// Change that sends a squad's index, name and slot data under saveSquad, so its data travels only
/// through the JSON.
/// </summary>
public class SaveSquadChange : IPlayerChange
{
    private int _index;
    private SquadInstance _squad;

	public SaveSquadChange (int index, SquadInstance squad)
    {
        _index = index;
        _squad = squad;
    }

    protected override void DoExecute()
    {
    }

    protected override string JsonKey()
    {
        return "saveSquad";
    }

    protected override void DoGenerateJson()
    {
        dataNode["squadIndex"] = _index;
        dataNode["name"] = _squad.GetName();
        // Name and slots are read when the JSON is generated, so edits made to the squad before
        // then are included.
        dataNode["slots"] = _squad.GetSlotData();
    }
}
