/// <summary>
/// Completes immediately and sets the given furniture piece's GameObject active or inactive
/// according to show.
/// </summary>
public class ShowHideRoomObject : AbstractInstruction
{
    public ShowHideRoomObject(PlacedFurniture furni, bool show)
    {
        this.furni = furni;
        this.show = show;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        furni.gameObject.SetActive(show);
    }

    PlacedFurniture furni;
    bool show;
}
