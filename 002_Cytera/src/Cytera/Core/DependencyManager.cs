using System;
using System.Collections.Generic;
using Cytera.Core;

namespace Cytera.Core
{
    /// <summary>
    /// Manage the dependencies for a given set of actions. Responsible for resolving when all actions have
    /// been completed and if an action has failed.
    /// </summary>
    public class DependencyManager
    {
        // control whether or not the next action is dependent on the previous action
        public const bool DOT_AND_CROSS = true;

        /// <summary>
        /// Invoked with a null argument once this manager's chain complete event is delivered.
        /// </summary>
        public DMDelegate OnComplete;

        /// <summary>
        /// List order matters: in serial mode the first waiting, ready action in this list is the
        /// one started.
        /// </summary>
        private readonly List<DependencyAction> _actionList = new List<DependencyAction>();
        /// <summary>
        /// The same list instance is handed to every action at registration, so it is only ever
        /// cleared in place, never replaced.
        /// </summary>
        private readonly List<string> _completedActions = new List<string>();
        private readonly string _chainName;
        private readonly EventManager _eventManager;
        private ProcessState _state;

        // only inits one process at a time instead of all of them at once
        private readonly bool _serial;

        public DependencyManager(string chainName, EventManager eventManager)
        {
            _chainName = chainName;
            _eventManager = eventManager;

            // LAST, so every other listener of an action completion has seen the event before this
            // manager looks for newly ready actions.
            _eventManager.AddListener<DependencyActionCompleteEvent>(HandleActionComplete, EventManager.Priority.LAST);
            // FIRST, so this manager detaches and calls OnComplete before other listeners of the
            // chain complete event run.
            _eventManager.AddListener<DependencyChainCompleteEvent>(HandleChainComplete, EventManager.Priority.FIRST);

            // Read once per manager; changing the setting later does not affect a manager that
            // already exists.
            _serial = Configure.GetBool("SERIAL_DEPENDENCIES");
        }

        public void CleanupListeners()
        {
            _eventManager.DetachListener<DependencyActionCompleteEvent>(HandleActionComplete);
            _eventManager.DetachListener<DependencyChainCompleteEvent>(HandleChainComplete);
        }

        public string ChainName
        {
            get { return _chainName; }
        }

        public int NumActions()
        {
            return _actionList.Count;
        }

        public int NumCompleted()
        {
            return _completedActions.Count;
        }

        /// <summary>
        /// Actions can be added until the chain completes. Duplicates are rejected by reference or
        /// by ordinal, case-sensitive ActionId.
        /// </summary>
        public void RegisterAction(DependencyAction action)
        {
            if (_state == ProcessState.COMPLETE)
            {
                GameLog.LogError("[DependencyManager] Actions already complete, cannot register action " + action.ActionId);
                return;
            }

            if (_actionList.Contains(action) || _actionList.Find((obj) => string.CompareOrdinal(obj.ActionId, action.ActionId) == 0 ) != null)
            {
                GameLog.LogError("[DependencyManager] Already registered action " + action.ActionId);
                return;
            }

            // Registration hands the action the shared event manager and completed-id list before
            // it joins the list.
            action.Register(_eventManager, _completedActions);
            _actionList.Add(action);
        }

        /// <summary>
        /// Initialize all actions. Trigger any actions that have no dependencies. If all actions have already
        /// been completed, trigger completed event.
        /// Should only get called once for this dependency manager. If want want to restart, should have
        /// a new manager and start fresh.
        /// </summary>
        public void StartActions()
        {
            // Proceeds only from WAITING. After completion or cancellation, ResetActions must run
            // first, as HardRestart does.
            if (_state != ProcessState.WAITING)
            {
                GameLog.LogError("[DependencyManager] Cannot start, already started.");
                return;
            }

            _state = ProcessState.RUNNING;

            // Throws ApplicationException on a cycle or an unknown dependency id. The state is
            // already RUNNING at that point.
            ValidateDependencies();

            // find at least one to start
            int actionSize = SearchAndStartActions();

            // no actions to start? something's wrong!
            if (actionSize == 0)
            {
                // An empty action list also ends here, and no chain complete event is queued for
                // it.
                GameLog.LogError("[DependencyManager] StartActions() : Could not find any any actions to start");
                return;
            }
        }

        /// <summary>
        /// Loop through all actions and starts the ones that are waiting and have their dependencies satisfied.
        /// </summary>
        private int SearchAndStartActions()
        {
            // search through all remaining actions and start any that have their dependencies satisfied
            if (!_serial)
            {
            // Parallel mode starts every ready action in one pass and returns how many were
            // started.
            int actionsStarted = 0;
                for (int i = 0, size = _actionList.Count; i < size; ++i)
                {
                    DependencyAction action = _actionList[i];
                    if (action.State == ProcessState.WAITING && action.ActiveDependencies.Count == 0)
                    {
                        action.StartAction();
                        ++actionsStarted;
                    }
                }

            return actionsStarted;
        }
            else
            {
                // loop through actions to find a running action
                DependencyAction runningAction = _actionList.Find((obj) => obj.State == ProcessState.RUNNING);
                
                // no running actions have been found so start a new running action
                if (runningAction == null)
                {
                    // have it start the first waiting action it finds without any dependencies
                    DependencyAction nextAction = _actionList.Find((obj) => obj.State == ProcessState.WAITING && obj.ActiveDependencies.Count == 0);
                    
                    // if there are no waiting actions available, then none returned 
                    if(nextAction != null)
                    {
                        nextAction.StartAction();
                        return 1;
                    }
                }
                
                // Returning 0 while an action is still running makes the caller run
                // CheckAllComplete, which then finds that action unfinished and does nothing.
                return 0;
            }
        }

        /// <summary>
        /// Track the completed actions.
        /// Search for actions to start.
        /// Check if there's anything left.
        /// </summary>
        /// <returns>False, to allow other listeners to process the event</returns>
        private bool HandleActionComplete(DependencyActionCompleteEvent evt)
        {
            // Completions that arrive while waiting, cancelled or complete are ignored.
            if (_state == ProcessState.RUNNING)
            {
                // Every completion id on this event manager is recorded while running, with no
                // check that it belongs to this chain.
                _completedActions.Add(evt.ActionId);

                int actionsStarted = SearchAndStartActions();

                // no actions to start? see if everything's done
                if (actionsStarted == 0)
                {
                    CheckAllComplete();
                }
            }

            return false;
        }

        /// <summary>
        /// Respond to the completed event for this chain to detach the listener (in case this is a reused
        /// manager) and invoke a delegate call (if assigned).
        /// </summary>
        /// <returns>false, to allow other listeners to process the event</returns>
        private bool HandleChainComplete(DependencyChainCompleteEvent evt)
        {
            // Chain complete events are shared by all managers on this event manager, so only this
            // manager's own event is handled.
            if (evt.ManagerObj == this)
            {
                // Already detached in CheckAllComplete. A second detach just returns false. The
                // chain listener stays until CleanupListeners.
                _eventManager.DetachListener<DependencyActionCompleteEvent>(HandleActionComplete);
                if (OnComplete != null)
                {
                    OnComplete(null);
                }
            }

            return false; // continue processing
        }

        /// <summary>
        /// Check to see if all actions have completed, sets the state if complete,
        /// and triggers a DependencyChainCompleteEvent for other subscribers to handle any
        /// further processing after all actions are complete.
        /// </summary>
        private void CheckAllComplete()
        {
            bool anyDependenciesNotComplete = false;
            for (int i = 0, size = _actionList.Count; i < size; ++i)
            {
                if (_actionList[i].State != ProcessState.COMPLETE)
                {
                    anyDependenciesNotComplete = true;
                    break;
                }
            }

            if (anyDependenciesNotComplete == false)
            {
                // COMPLETE is set before queuing, so RegisterAction rejects anything added from
                // here on.
                _state = ProcessState.COMPLETE;
                _eventManager.DetachListener<DependencyActionCompleteEvent>(HandleActionComplete);
                // Queued, not triggered, so OnComplete runs in a later EventManager Update, not
                // inside this call.
                _eventManager.QueueEvent(new DependencyChainCompleteEvent(this));
            }
        }


        /// <summary>
        /// Restart the dependency manager from the beginning. Clears all exiting data.
        /// Assumes that this is the only thing controlling these actions and there
        /// are not other instances awaiting response from the actions.
        /// </summary>
        public void HardRestart()
        {
            // make sure we aren't still running something - abort it!
            if (_state == ProcessState.RUNNING)
            {
                // Cancel first, because ResetActions refuses to run while the state is RUNNING.
                this.CancelActions();
            }

            // reset all the actions - back to idle
            this.ResetActions();
            _eventManager.DetachListener<DependencyActionCompleteEvent>(HandleActionComplete);
            _eventManager.AddListener<DependencyActionCompleteEvent>(HandleActionComplete, EventManager.Priority.LAST);

            // start everything up again
            this.StartActions();
        }

        /// <summary>
        /// Top the manager, and make sure that all Actions unsubscribe from Events via call to
        /// AbstractDependencyAction.CancelAction(). Sets the state of the Manager to CANCELLED.
        /// </summary>
        public void CancelActions()
        {
            // CANCELLED makes HandleActionComplete ignore completions that arrive late.
            _state = ProcessState.CANCELLED;
            foreach (var action in _actionList)
            {
                action.CancelAction();
            }
        }

        /// <summary>
        /// Reset the manager and all Actions. Clears the list of completed actions and
        /// calls ResetAction for all actions.
        /// </summary>
        public void ResetActions()
        {
            // don't allow reset while something is running, we could lose track of the actions
            if (_state == ProcessState.RUNNING)
            {
                GameLog.LogError("[DependencyManager] Attempted to restart while still running.");
                return;
            }

            // reset action list
            _state = ProcessState.WAITING;
            foreach (var action in _actionList)
            {
                action.ResetAction();
            }

            // erase completed actions list
            _completedActions.Clear();
        }

        /// <summary>
        /// Walk all the dependencies and check that they dont loop or not exist,
        /// Throws an ApplicationException if any errors found
        /// </summary>
        private void ValidateDependencies()
        {
            foreach (var action in _actionList)
            {
                // Each walk starts with the action's own id as both the cycle target and the first
                // breadcrumb.
                ValidatePackage(action, action.ActionId, action.ActionId);
            }
        }

        /// <summary>
        /// recursively call all the dependencies to check for issues
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="actionName">Action name.</param>
        /// <param name="breadcrumbs">Breadcrumbs used to track the error path</param>
        private void ValidatePackage(DependencyAction action, string actionName, string breadcrumbs)
        {
            // for this to work right the manifests do need unique actionId's
            if (action.ActiveDependencies.Contains(actionName))
            {
                // Example: A depends on B and B depends on A. The walk from A reaches B, finds "A"
                // among B's dependencies and reports "A -> B".
                throw new ApplicationException("[ValidateDependencies] Found Circular Dependency: " + breadcrumbs);
            }
            else
            {
                foreach (string antecedent in action.ActiveDependencies)
                {
                    // Dependency ids must match ActionIds exactly, compared ordinally.
                    DependencyAction antecedentAction = _actionList.Find(obj => string.CompareOrdinal(obj.ActionId, antecedent) == 0);
                    if (antecedentAction == null)
                    {
                        throw new ApplicationException("[ValidateDependencies] Found Missing Dependency: " + breadcrumbs + " -> " + antecedent);
                    }
                    else if (Array.IndexOf(breadcrumbs.Split(new[] { " -> " }, StringSplitOptions.None), antecedent) >= 0)
                    {
                        throw new ApplicationException("[ValidateDependencies] Found Circular Dependency: " + breadcrumbs + " -> " + antecedent);
                    }
                    else
                    {
                        // keep processing new nodes
                        ValidatePackage(antecedentAction, actionName, breadcrumbs + " -> " + antecedentAction.ActionId);
                    }
                }
            }
        }
    }
}
