namespace Cytera.Core
{
    /// <summary>
    /// Listeners are keyed by an event's exact runtime type, so an event is not delivered to
    /// listeners registered for its base type.
    /// </summary>
    public abstract class BaseEvent
    {
        #region Constructors

        protected BaseEvent()
        {
        }
        #endregion

        /**
            * Return the event's name as a string.
            *
            * @returns The concrete type of the BaseEvent or decendant object as a string.
            */
        public string GetName()
        {
            // Includes the namespace, e.g. "Cytera.Core.DependencyChainCompleteEvent".
            return this.GetType().ToString();
        }

        /**
         * Execute the handler of the event.
         * Must be handled in decendant objects so the 
         * Event Manager can execute all of the handlers 
         * for the event in a strongly-typed manner.
         *
         * @param handler The handler which needs execution, must be cast to
         *    the appropriate strongly-typed object.
         * @return Whether or not to terminate any further processing.  Return
         *    false by default.
         */
        abstract public bool ExecuteHandler(object handler);
    }
}
