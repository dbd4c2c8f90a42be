/// <summary>
/// Shows a leaderboard error with title, body and button taken from fixed keys in Start; the button
/// and the back button both close it and run OnComplete.
/// </summary>
public class LeaderboardErrorDialog : ConstructedSingleButtonDialog
{
    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    void Start()
    {
        DialogComp.SingleButtonWidget.SetHandler(HandleCloseButton);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "LEADER_ERROR_BUTTON");

        DialogComp.TitleWidget.SetTitleByKey("LEADER_ERROR_TITLE");
        DialogComp.SetBodyTextByKey("LEADER_ERROR_TEXT");
    }


    void HandleCloseButton()
    {
        CloseDialog();
    }
}
