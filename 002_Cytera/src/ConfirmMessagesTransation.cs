using System.Collections.Generic;

/// <summary>
/// Tells the server which messages were handled, so it stops sending them.
/// </summary>
public class ConfirmMessagesTransation : IPlayerTransaction
{
    private List<int> _messageIds;

    public ConfirmMessagesTransation(List<int> messageIds) : base()
    {
        _messageIds = messageIds;
    }

    protected override string JsonKey()
    {
        return "confirmMessages";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["messageIds"] = _messageIds;
    }
}
