using Cytera.Core;

namespace Cytera.MobileNetwork
{
    /// <summary>
    /// Sent when a squad's cards have changed.
    /// </summary>
    public class SquadUpdatedEvent : BaseEvent
    {
        public override bool ExecuteHandler(object obj)
        {
            return ((HandlerPackage<SquadUpdatedEvent>)obj).handler(this);
        }
    }
}
