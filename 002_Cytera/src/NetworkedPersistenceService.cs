/*
 * Implements the persistence service by turning each request into a networked command object,
 * attaching the caller's callbacks to it and executing it. Authentication, registration and game
 * start first check a token or flag on the shared NetworkUtils singleton, and call the completion
 * callback directly when that step is already satisfied. Most other operations build and execute a
 * command unconditionally. The exceptions are external-network linking and unlinking, which need a
 * non-empty key and value, and client logging, which depends on a configuration flag. The service
 * also keeps a duplicate-free list of transaction batch listeners and passes it into every
 * transaction batch command.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cytera.Networking;
using Cytera.Networking.Utilities;
using Cytera.Core;
using Cytera.Log;
using Cytera.AssetManagement;

public class NetworkedPersistenceService : IPersistenceService
{
    /// <summary>
    /// Passed to each transaction batch command. RegisterTransactionListener keeps it free of
    /// duplicates, and ClearTransactionListeners empties it.
    /// </summary>
    private List<ITransactionBatchListener> _transactionListeners = new List<ITransactionBatchListener>();
    public NetworkedPersistenceService() : base() {}
    
    public override void Authenticate (PersistenceCallback onComplete)
    {
        // "_none_" means pass through
        if (NetworkUtils.Instance.AuthorizationToken == "_none_") {
            onComplete ();
            return;
        }

        CommandAuthenticate command = new CommandAuthenticate ();
        // onComplete is attached only to OnSuccess, and no error callback is set here.
        command.OnSuccess = onComplete;
        command.Execute ();
    }

    public override void RegisterUser (PersistenceCallback onComplete)
    {
        // Users who are already registered skip the request, and onComplete runs synchronously
        // inside this call.
        if (NetworkUtils.Instance.UserExists) {
            onComplete ();
            return;
        }

        CommandRegistration command = new CommandRegistration ();
        command.OnSuccess = onComplete;
        command.Execute ();
    }

    public override void StartGame (PersistenceCallback onComplete)
    {
        // When the game has already started, onComplete runs before this method returns instead of
        // after a network round trip.
        if (NetworkUtils.Instance.GameStarted) {
            onComplete ();
            return;
        }

        CommandStartGame command = new CommandStartGame ();
        command.OnSuccess = onComplete;
        command.Execute ();
    }

    public override void GetWorld (PersistenceCallback onComplete)
    {
        CommandGetWorld command = new CommandGetWorld ();
        command.OnSuccess = onComplete;
        command.Execute ();
    }

    public override void LinkExternalNetwork (SuccessCallback onSuccess, FailureCallback onError, string key, string value)
    {
        // A null or empty key or value makes this call do nothing: no command runs, and neither
        // onSuccess nor onError is invoked.
        if(null != key && null != value && key != string.Empty && value != string.Empty) {
            CommandLinkExternalNetwork cmd = new CommandLinkExternalNetwork (key, value);

            cmd.OnSuccessCallback = onSuccess;
            cmd.OnError = onError;
            cmd.Execute();
        }
    }

    public override void UnlinkExternalNetwork (SuccessCallback onSuccess, FailureCallback onError, string key, string value)
    {
        // This uses the same guard as linking, so a null or empty key or value skips the request
        // and fires no callback.
        if(null != key && null != value && key != string.Empty && value != string.Empty) {
            CommandUnlinkExternalNetwork cmd = new CommandUnlinkExternalNetwork (key, value);

            cmd.OnSuccessCallback = onSuccess;
            cmd.OnError = onError;
            cmd.Execute();
        }
    }

    public override void PauseSuspend ()
    {
        CommandPauseSuspend pause = new CommandPauseSuspend ();
        pause.Execute ();
    }

    public override void PauseResume ()
    {
        CommandPauseResume pause = new CommandPauseResume ();
        pause.Execute ();
    }

    public override void SendClientLogging (List<BaseReportingObject> reportObjects, bool testConnection = true)
    {
        // Nothing is sent unless the LOGGING_MODE setting is true, and a missing setting counts as
        // false.
        if (Configure.GetBool ("LOGGING_MODE", false)) {
            CommandClientLog command = new CommandClientLog (reportObjects, testConnection);
            command.Execute ();
        }
    }
    /// <summary>
    /// Gets the PVP history.
    /// </summary>    
    public override void GetPVPHistory(PersistenceCallback onComplete){
        CommandGetPVPHistory command = new CommandGetPVPHistory ();
        command.OnSuccess = onComplete;
        command.Execute ();
    }

    public override void RenameUser (string newName, PersistenceCallback onComplete, FailureCallback onError){
        CommandRenameUser command = new CommandRenameUser (newName);
        command.OnSuccess = onComplete;
        command.OnError = onError;
        command.Execute ();
    }

    public override void PopulateLeaderboard (LeaderboardInstance leaderboard, PersistenceCallback onComplete, FailureCallback onError)
    {
        CommandGetLeaderboard command = new CommandGetLeaderboard(leaderboard);
        
        command.OnSuccess = onComplete;
        command.OnError = onError;
        command.Execute ();
    }

    public override void ProcessTransactions (List<IPlayerTransaction> trans, bool retry, PersistenceCallback onSuccess, FailureCallback onError)
    {
        // Each batch receives the service's listener list and the caller's callbacks, and the
        // retry flag is passed straight through.
        CommandProcessTransactionBatch command = new CommandProcessTransactionBatch(trans, retry, _transactionListeners, onSuccess, onError);
        command.Execute();
    }

    public override void ClearTransactionListeners ()
    {
        _transactionListeners.Clear();
    }

    public override void RegisterTransactionListener (ITransactionBatchListener listener)
    {
        // The Contains check stops a listener from appearing twice in the list handed to batch
        // commands.
        if(!_transactionListeners.Contains(listener))
        {
            _transactionListeners.Add(listener);
        }
    }

    public override void RemoveTransactionListener (ITransactionBatchListener listener)
    {
        // Removing a listener that was never registered does nothing.
        if(_transactionListeners.Contains(listener))
        {
            _transactionListeners.Remove(listener);
        }
    }
}
