/// <summary>
/// Shows a "Match Over" dialog with literal English texts, where SetPlayerWon picks a win or loss
/// body and the button closes it with CloseDialog(false).
/// </summary>
public class SquadToolOverDialog : ConstructedSingleButtonDialog
{
    private void Start()
    {
        DialogComp.SingleButtonWidget.SetHandler(Finish);
        DialogComp.SingleButtonWidget.SetText(ButtonType.Unlock, "DONE");
        DialogComp.TitleWidget.SetTitle("Match Over");
    }

    public void SetPlayerWon(bool won)
    {
        DialogComp.SetBodyText(won ? "Player squad wins!" : "Player squad lost!");
    }

    private void Finish()
    {
        CloseDialog(false);
    }
}
