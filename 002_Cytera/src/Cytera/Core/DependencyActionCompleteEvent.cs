#region using

#endregion

namespace Cytera.Core 
{
    /// <summary>
    /// Event fired when a dependency action has completed.
    /// </summary>
    public class DependencyActionCompleteEvent : BaseEvent
    {
        public string ActionId;

        /// <summary>
        /// Event fired by a DependencyAction when it has completed execution.
        /// </summary>
        /// <param name="actionId"></param>
        public DependencyActionCompleteEvent(string actionId)
        {
            ActionId = actionId;
        }

        override public bool ExecuteHandler(object obj)
        {
            // obj must be a HandlerPackage<DependencyActionCompleteEvent>, or the cast throws
            // InvalidCastException; the handler's result is returned.
            return (((HandlerPackage<DependencyActionCompleteEvent>)obj).handler(this));
        }
    }
}
