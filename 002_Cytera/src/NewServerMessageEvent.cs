using Cytera.Core;

/// <summary>
/// A message from the server arrived and waits to be executed.
/// </summary>
public class NewServerMessageEvent : BaseEvent
{
    private readonly BaseServerMessage _message;

    public NewServerMessageEvent(BaseServerMessage message)
    {
        _message = message;
    }

    public BaseServerMessage GetMessage()
    {
        return _message;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<NewServerMessageEvent>)obj).handler(this);
    }
}
