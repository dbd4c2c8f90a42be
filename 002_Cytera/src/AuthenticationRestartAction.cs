/*
 * Restart step that, after data is cleared, either re-authenticates through IPersistenceService or
 * completes at once, as chosen by the constructor flag.
 */
using UnityEngine;
using Cytera.Core;

public class AuthenticationRestartAction : GameInitAction
{
    public const string ACTION_ID = "RESTART_ACTION_AUTHENTICATION";
    /// <summary>
    /// Set once in the constructor; Execute reads it to decide whether Authenticate is called at
    /// all.
    /// </summary>
    private bool _reauthenicate;
    public AuthenticationRestartAction(bool reauthenticate)
    {
        _reauthenicate = reauthenticate;

        AddDependency(ClearDataRestartAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        if (_reauthenicate)
        {
            ServiceLocator.GetService<IPersistenceService>(true).Authenticate(OnAuthenticationComplete);
        }
        else
        {
            CompleteAction();
        }

    }

    void OnAuthenticationComplete()
    {
        CompleteAction();
    }

}
