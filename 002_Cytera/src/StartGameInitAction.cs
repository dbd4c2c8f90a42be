/*
 * Start-game step inheriting CommonStartGameAction; it depends only on the previous-crash check.
 */
using UnityEngine;

public class StartGameInitAction : CommonStartGameAction
{
    public const string ACTION_ID = "INIT_ACTION_START_GAME";
    public StartGameInitAction()
    {
        AddDependency(CheckForPreviousCrashAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

}
