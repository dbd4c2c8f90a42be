#region using
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace Cytera.Core
{
    /// <summary>
    /// State flow: StartAction moves WAITING to RUNNING, CompleteAction moves RUNNING to COMPLETE,
    /// and CancelAction moves RUNNING to CANCELLED. ResetAction returns any non-running state to
    /// WAITING. Subclasses implement Execute and call CompleteAction to finish.
    /// </summary>
    public abstract class DependencyAction
    {
        #region Properties

        /** Id of action */
        public abstract string ActionId { get; }

        /** State of Dependency Action */
        public ProcessState State { get { return _state; } }

        /** 
         *  List of Active Dependencies.
         *  Dependencies are other actions that need to be completed before this action can execute.
         */
        public List<string> ActiveDependencies { get { return _activeDependences; } }
        #endregion

        #region Fields
        private ProcessState _state;
        private List<string> _activeDependences                         = new List<string>();   // Dependencies that need to complete before this action starts 
        private List<string> _completeDependences                       = new List<string>();   // Dependencies that are done
        private EventManager _eventManager;

        /** Delegate that gets invoked before this action executes */
        public DepedencyActionDelegate BeforeExecute;
        /** Delegate that gets invoked after this action completes */
        public DepedencyActionDelegate AfterComplete;
        #endregion

        #region Public Methods
        /// <summary>
        /// Add this action as a dependency/listener of the dependencyChain
        /// </summary>
        /// <param name="eventManager">reference to the event manager dependencyChain belongs to</param>
        /// <param name="completedActions">List of completed actions from Dependency Manager</param>
        public void Register(EventManager eventManager, List<string> completedActions)
        {
            _eventManager = eventManager;
            // Actions completing after this point arrive through the listener; those already done
            // are resolved from completedActions below.
            _eventManager.AddListener<DependencyActionCompleteEvent>(HandleActionComplete);

            // get completed dependencies for this action in the chain
            IEnumerable<string> completeDependences = _activeDependences.Intersect(completedActions);

            // mark all action dependencies as complete so to not wait on them
            foreach (string actionId in completeDependences)
            {
                ResolveDependency(actionId);
            }
        }

        /// <summary>
        /// Add given action to the list of dependencies for this action
        /// </summary>
        /// <param name="action"></param>
        public void AddDependency(string action)
        {
            // Dependencies are only taken before the action starts, since a started action no
            // longer checks them.
            if (State != ProcessState.WAITING)
            {
                GameLog.LogError("[DependencyAction] Action already started or complete, cannot add action " + action + " as a dependency for action " + ActionId);
                return;
            }


            // Skips duplicates and ids already resolved, so each id sits in at most one of the two
            // lists, once.
            if (!_activeDependences.Contains(action) && !_completeDependences.Contains(action))
                _activeDependences.Add(action);
        }

        /// <summary>
        /// Given the name of a task, mark it as resolved
        /// </summary>
        /// <param name="actionId"></param>
        private void ResolveDependency(string actionId)
        {
            // Ids not in the active list, such as unrelated actions or repeats, are ignored.
            if (_activeDependences.Contains(actionId))
            {
                _activeDependences.Remove(actionId);
                _completeDependences.Add(actionId);
            }
        }

        public void StartAction()
        {
            // Nothing here checks that ActiveDependencies is empty; the caller decides when the
            // action may start.
            if (State != ProcessState.WAITING)
            {
                GameLog.LogError("[DependencyAction] Invalid state to call StartAction. Must be in WAITING.");
                return;
            }

            GameLog.Log(string.Format("[Action-Started] {0}", ActionId), "SYSTEM");

            // BeforeExecute runs while State is still WAITING.
            if (BeforeExecute != null)
                BeforeExecute();

            // State becomes RUNNING before Execute, so Execute may call CompleteAction before
            // returning.
            _state = ProcessState.RUNNING;
            Execute();
        }

        protected void CompleteAction()
        {
            if (State != ProcessState.RUNNING)
            {
                GameLog.LogError("[DependencyAction] Invalid state to call CompleteAction. Must be in RUNNING.");
                return;
            }

            GameLog.Log(string.Format("[Action-Complete] {0}", ActionId), "SYSTEM");

            // Completion events are only handled while WAITING, so the listener is dropped here;
            // ResetAction adds it back.
            _state = ProcessState.COMPLETE;
            _eventManager.DetachListener<DependencyActionCompleteEvent>(HandleActionComplete);
            _eventManager.QueueEvent(new DependencyActionCompleteEvent(ActionId));

            // AfterComplete runs with State already COMPLETE.
            if (AfterComplete != null)
                AfterComplete();
        }

        /// <summary>
        /// Attempt to cancel an action. Cancel can only happen if the action is in the RUNNING state.
        /// </summary>
        public virtual void CancelAction()
        {
            // Cancelling queues no completion event, so actions depending on this one keep
            // waiting, and a later CompleteAction is rejected.
            if (_state == ProcessState.RUNNING)
            {
                GameLog.LogAlways("[DependencyAction] Cancelling running action " + ActionId);
                _state = ProcessState.CANCELLED;
            }
        }

        /// <summary>
        /// Attempt to reset this action.  Can NOT be called on actions that are RUNNING. This will move this action back into the 
        /// WAITING state.  If another action has a dependency on this action and that action starts its execution prior to this action
        /// being reset the result is UNDEFINED.
        /// </summary>
        public virtual void ResetAction()
        {

            if (_state == ProcessState.RUNNING)
            {
                GameLog.LogError("[DependencyAction] Cannot reset action " + ActionId +  ": action still running.");
                return;
            }

            // Every resolved dependency becomes active again, so the action waits for each of them
            // to complete once more.
            _state = ProcessState.WAITING;

            // move dependences back into active
            for( int i = 0; i < _completeDependences.Count; ++i )
            {
                _activeDependences.Add( _completeDependences[i] );
            }

            _completeDependences.Clear();

            // Restores the listener that CompleteAction detached.
            _eventManager.AddListener<DependencyActionCompleteEvent>(HandleActionComplete);
        }

        /// <summary>
        /// Abstract method that MUST be overriden.  This method houses the actual implementation of what this action should do.  
        /// This method is called to start the action.
        /// </summary>
        public abstract void Execute();
        #endregion

        #region Event Listeners
        private bool HandleActionComplete(DependencyActionCompleteEvent evt)
        {
            if (State == ProcessState.WAITING)          // if action is waiting, we need to check which dependencies still active
                ResolveDependency(evt.ActionId);        // if running or complete, we don't care. Ignore the msg.

            return false;
        }
        #endregion
    }
}
