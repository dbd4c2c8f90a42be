using SimpleJSON;

/// <summary>
/// Receives the command data that the server returns with each processed transaction batch.
/// </summary>
public interface ITransactionBatchListener
{
    void ProcessCommandData(JSONNode data);
}
