namespace Cytera.Core
{
    /// <summary>
    /// Helper class to pass a handler and priority around
    /// Priority is an integer so we can use negative priorities to go "lower" than zero
    /// </summary>
    public class HandlerPackage<T> : IPrioritySortable where T : BaseEvent
    {
        /// <summary>
        /// Stored as an int so values outside the named steps still sort. Changing it after adding
        /// does not re-sort the list until the next add or detach.
        /// </summary>
        public int priority;
        public EventHandlerDelegate<T> handler;

        /// <summary>
        /// Initializes a new instance of the <see cref="Cytera.Core.HandlerPackage"/> class.
        /// </summary>
        /// <param name="handler">Handler.</param>
        /// <param name="priority">Priority.</param>
        public HandlerPackage(EventHandlerDelegate<T> handler, int priority)
        {
            this.handler = handler;
            this.priority = priority;
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <returns>The priority.</returns>
        public int GetPriority()
        {
            return this.priority;
        }
    }
}
