/// <summary>
/// Completes immediately and activates or deactivates the given room's GameObject according to
/// show.
/// </summary>
public class ShowHideRoom : AbstractInstruction
{
    public ShowHideRoom(LevelPart room, bool show)
    {
        this.room = room;
        this.show = show;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        room.gameObject.SetActive(show);
    }

    LevelPart room;
    bool show;
}
