#region using
#endregion

namespace Cytera.Core 
{
    /// <summary>
    /// Event fired when a dependency chain has completed.
    /// </summary>
    public class DependencyChainCompleteEvent : BaseEvent
    {
        public DependencyManager ManagerObj;
        /// <summary>
        /// Read from ManagerObj on each access, so a null manager throws NullReferenceException
        /// here rather than in the constructor.
        /// </summary>
        public string ChainName { get { return ManagerObj.ChainName; } }

        /// <summary>
        /// Event fired by DependencyManager when all tasks have completed execution.
        /// </summary>
        /// <param name="managerObj"></param>
        public DependencyChainCompleteEvent(DependencyManager managerObj)
        {
            ManagerObj = managerObj;
        }

        override public bool ExecuteHandler(object obj)
        {
            // obj must be a HandlerPackage<DependencyChainCompleteEvent>, or the cast throws.
            return(((HandlerPackage<DependencyChainCompleteEvent>)obj).handler(this));
        }
    }
}
