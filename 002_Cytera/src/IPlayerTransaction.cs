/*
 * Abstract base for player actions. Each action holds an ordered list of changes, completion
 * callbacks and flags that subclasses set in their constructors. Execute applies every change
 * once, in order, then runs client analytics and fires OnClientComplete. When network mode is off,
 * Execute also fires OnServerComplete right away. ProcessServerResponse first lets the subclass
 * parse the reply, then runs post-response analytics and OnServerComplete. GetJson builds the
 * request from the subclass key, the action id, the subclass parameters and each change's JSON.
 */
using System.Collections.Generic;
using Cytera.Core;

public abstract class IPlayerTransaction
{
    public TransactionCompleteDelegate OnClientComplete;
    public TransactionCompleteDelegate OnServerComplete;
    public TransactionCompleteDelegate OnTransactionInvalidated;

    private Dictionary<string, object> json = new Dictionary<string, object>();
    /// <summary>
    /// Replaced on every GetJson call; subclasses write into it only from DoGenerateJson.
    /// </summary>
    protected Dictionary<string, object> paramsNode = new Dictionary<string, object>();

    /// <summary>
    /// Keeps Execute from applying the changes more than once.
    /// </summary>
    private  bool _executed;
    protected bool _immediate;

    protected bool _loadingSpinner;
    protected bool _validToExecute = true;
    protected bool _serverBound = true;
    protected bool _canBatch = true;
    protected List<IPlayerChange> _changes = new List<IPlayerChange>();

    /// <summary>
    /// Stays -1 until a caller assigns ActionId, and it is sent as "aid".
    /// </summary>
    private int _actionId = -1;

    // To track if the transaction was successfully processed by server
    private bool _responseSuccessful = true;

    public IPlayerTransaction(bool immediate= false)
    {
        _immediate = immediate;
    }

    public bool Immediate
    {
        get { return _immediate; }
    }

    public bool ShowLoadingSpinner
    {
        get {return _loadingSpinner; }
    } 

    public bool ServerBound
    {
        get { return _serverBound; }
    }

    public bool ValidToExecute
    {
        get { return _validToExecute; }
    }

    public bool CanBatch
    {
        get { return _canBatch; }
    }

    public int ActionId
    {
        get { return _actionId; }
        set { _actionId = value; }
    }

    public List<IPlayerChange> Changes
    {
        get { return _changes; }
    }

    /// <summary>
    /// Appends in the given order without checking for duplicates.
    /// </summary>
    public void AddChange(List<IPlayerChange> changes)
    {
        foreach (IPlayerChange change in changes)
        {
            _changes.Add(change);
        }
    }

    public void AddChange(params IPlayerChange[] changes)
    {
        foreach (IPlayerChange change in changes)
        {
            _changes.Add(change);
        }
    }

    /// <summary>
    /// Clears the valid flag before notifying, so listeners already see ValidToExecute as false.
    /// </summary>
    public void Invalidate()
    {
        _validToExecute = false;
        if (OnTransactionInvalidated != null)
        {
            OnTransactionInvalidated(this);
        }
    }

    public void Execute()
    {
        if (!_executed)
        {
            _executed = true;
            // Changes run in insertion order, which is the order subclass constructors added them.
            foreach (IPlayerChange change in _changes)
                change.Execute();
            ExecuteAnalytics();
            if (OnClientComplete != null)
                OnClientComplete(this);
            // Without network mode there is no server reply, so server completion is signalled
            // here instead.
            if (!Configure.GetBool("NETWORK_MODE", false))
            {
                if (OnServerComplete != null)
                    OnServerComplete(this);
            }
        }
    }

    public void ProcessServerResponse(SimpleJSON.JSONNode data)
    {
        if (_responseSuccessful)
        {
            // Parsing runs before analytics and the callback, so results that subclasses store
            // (rewards, opponents) are ready for both.
            DoProcessServerResponse(data);
        }

        // Execute OnServerComplete only if the server response is successful
        if (_responseSuccessful)
        {
            ExecutePostResponseAnalytics();
            if (OnServerComplete != null)
                OnServerComplete(this);
        }
    }

    protected virtual void DoProcessServerResponse(SimpleJSON.JSONNode data)
    {
    }

    // Should return true if the real error invalidates the transaction. For ie the person doesnt have enough gems or whatever
    public virtual bool DoProcessValidationError(int code, string error)
    {
        // Returning false means the error leaves the transaction valid.
        return false;
    }

    public virtual void ExecuteAnalytics()
    {
        GameLog.Log("Not implemented analytics for transaction:" + this, "INTEGRATION");
    }

    public virtual void ExecutePostResponseAnalytics()
    {
        GameLog.Log("Not implemented post-process analytics for transaction:" + this, "INTEGRATION");
    }

    public Dictionary<string, object> GetJson()
    {
        // Each call builds a fresh request, e.g. {"action": key, "aid": -1, "data": {...subclass
        // params..., "changes": [...]}}.
        json = new Dictionary<string, object>();
        json["action"] = JsonKey();
        json["aid"] = _actionId;
        paramsNode = new Dictionary<string, object>();
        json["data"] = paramsNode;

        DoGenerateJson();

        List<object> changesNode = new List<object>();
        foreach (IPlayerChange change in _changes)
        {
            changesNode.Add(change.GetJson());
        }
        // Written after DoGenerateJson, so any "changes" key a subclass sets is overwritten.
        paramsNode["changes"] = changesNode;

        return json;
    }

    protected abstract string JsonKey();
    protected abstract void DoGenerateJson();
}
