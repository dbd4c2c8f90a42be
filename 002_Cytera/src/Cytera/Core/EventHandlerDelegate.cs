namespace Cytera.Core
{
    /// <summary>
    /// An event listener; returning true (EventManager.TERMINATE_PROCESSING) stops delivery to the
    /// listeners after it.
    /// </summary>
    public delegate bool EventHandlerDelegate<T>(T evt) where T : BaseEvent;
}
