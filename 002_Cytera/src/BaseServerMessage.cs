using SimpleJSON;

/// <summary>
/// A message the server sends in a command reply until the client confirms it. Shape:
/// {"id": 12, "type": "leaguePromotion", "timestamp": 1400000000000, "data": {...}}.
/// </summary>
public abstract class BaseServerMessage
{
    private readonly int _messageId;
    protected readonly JSONNode _data;

    protected BaseServerMessage(JSONNode json)
    {
        _messageId = json["id"].AsInt;
        _data = json["data"];
    }

    public int MessageId
    {
        get { return _messageId; }
    }

    /// <summary>
    /// Runs when the message arrives. The message is confirmed later, once it has been used.
    /// </summary>
    public abstract void ExecuteMessage();

    /// <summary>
    /// Queues the confirmation, sent with the next transaction batch.
    /// </summary>
    protected void Confirm()
    {
        GameManager.Player.ServerMessageManager().AckMessage(this);
    }
}
