using Cytera.Core;

/// <summary>
/// UI that belongs to no screen: the question before the game sends the player out of the app, and,
/// once active, the quit dialog for a back button that nothing else handled.
/// </summary>
public class CommonUIManager
{
    private bool _active;

    public void Activate()
    {
        if (!_active)
        {
            _active = true;
            // LAST, after the dialogs and the SceneContextManager have passed on the back button.
            GameManager.EventManager.AddListener<BackButtonEvent>(HandleBackButton, EventManager.Priority.LAST);
        }
    }

    private bool HandleBackButton(BackButtonEvent evt)
    {
        GameManager.DialogManager.ForceDialog<ApplicationQuitDialog>();
        return EventManager.TERMINATE_PROCESSING;
    }

    /// <summary>
    /// Asks before leaving the app; onYes or onNo runs with the answer.
    /// </summary>
    public void VerifyLeaveApplication(OnCompleteDelegate onYes, OnCompleteDelegate onNo = null)
    {
        ApplicationLeaveDialog dialog = GameManager.DialogManager.ForceDialog<ApplicationLeaveDialog>();
        dialog.OnClickYes = onYes;
        dialog.OnClickNo = onNo;
    }
}
