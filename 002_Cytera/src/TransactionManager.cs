using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

/// <summary>
/// Applies player transactions on the client at once and sends the server-bound ones to the
/// persistence service in batches: when TRAN_MAX_QUEUE_SIZE are waiting, when the oldest has waited
/// TRAN_MAX_QUEUE_WAIT seconds, at once for an immediate transaction, or on FlushAll. One batch is
/// in flight at a time; a failed batch is sent again after a pause, without the transactions it
/// invalidated.
/// Nothing is sent while paused, which it is until Activate.
/// </summary>
public class TransactionManager
{
    private const float RETRY_DELAY_SECS = 5f;

    private readonly List<IPlayerTransaction> _queue = new List<IPlayerTransaction>();
    private List<IPlayerTransaction> _inFlight = new List<IPlayerTransaction>();
    private bool _active;
    private bool _flushRequested;
    private bool _retry;
    private bool _spinner;
    private float _queueTime;
    private int _nextActionId;

    public void Activate()
    {
        _active = true;
    }

    public void Pause()
    {
        _active = false;
    }

    /// <summary>
    /// Transactions waiting for, or in, a batch the server has not answered.
    /// </summary>
    public int ServerQueueCount()
    {
        return _queue.Count + _inFlight.Count;
    }

    public void QueueTransaction(IPlayerTransaction transaction)
    {
        if (!transaction.ValidToExecute)
        {
            GameLog.Log("[TransactionManager] Dropped invalid transaction " + transaction, "TRANSACTIONS");
            return;
        }

        transaction.Execute();

        if (!transaction.ServerBound)
        {
            return;
        }

        transaction.ActionId = _nextActionId++;
        if (Configure.GetBool(ConfigConstants.DEBUG_TRANSACTIONS, false))
        {
            GameLog.Log(string.Format("[TransactionManager] Queued {0} aid={1} immediate={2}", transaction.GetType().Name, transaction.ActionId, transaction.Immediate), "TRANSACTIONS");
        }

        if (_queue.Count == 0)
        {
            _queueTime = 0f;
        }
        _queue.Add(transaction);

        if (transaction.Immediate)
        {
            FlushAll();
        }
    }

    public void FlushAll()
    {
        _flushRequested = true;
        SendBatch();
    }

    /// <summary>
    /// Drops every waiting transaction and forgets the batch in flight.
    /// </summary>
    public void ClearAll()
    {
        _queue.Clear();
        _inFlight = new List<IPlayerTransaction>();
        _flushRequested = false;
        _retry = false;
        StopSpinner();
    }

    /// <summary>
    /// Called every frame by the GameManager.
    /// </summary>
    public void Update()
    {
        if (_queue.Count == 0)
        {
            return;
        }

        _queueTime += Time.deltaTime;
        if (_retry)
        {
            // A failed batch is sent again after a pause.
            _flushRequested = _queueTime >= RETRY_DELAY_SECS;
        }
        else if (_queue.Count >= Configure.GetInt(ConfigConstants.TRAN_MAX_QUEUE_SIZE, 1)
            || _queueTime >= Configure.GetInt(ConfigConstants.TRAN_MAX_QUEUE_WAIT, 0))
        {
            _flushRequested = true;
        }
        SendBatch();
    }

    private void SendBatch()
    {
        if (!_active || !_flushRequested || _inFlight.Count > 0 || _queue.Count == 0)
        {
            return;
        }

        _flushRequested = false;
        List<IPlayerTransaction> batch = new List<IPlayerTransaction>(_queue);
        _queue.Clear();
        _inFlight = batch;

        if (batch.Exists(t => t.ShowLoadingSpinner))
        {
            _spinner = true;
            LoadingIndicator.StartIndicator();
        }

        if (Configure.GetBool(ConfigConstants.DEBUG_TRANSACTIONS, false))
        {
            GameLog.Log(string.Format("[TransactionManager] Sending {0} transactions, retry={1}", batch.Count, _retry), "TRANSACTIONS");
        }

        ServiceLocator.GetService<IPersistenceService>(true).ProcessTransactions(batch, _retry,
            delegate { OnBatchSent(batch); },
            delegate(string error) { OnBatchFailed(batch, error); });
    }

    private void OnBatchSent(List<IPlayerTransaction> batch)
    {
        // A batch dropped by ClearAll meanwhile is no longer tracked.
        if (_inFlight != batch)
        {
            return;
        }
        _inFlight = new List<IPlayerTransaction>();
        _retry = false;
        StopSpinner();
        SendBatch();
    }

    private void OnBatchFailed(List<IPlayerTransaction> batch, string error)
    {
        if (_inFlight != batch)
        {
            return;
        }
        GameLog.Log("[TransactionManager] Batch failed, sending again: " + error, "TRANSACTIONS");

        _inFlight = new List<IPlayerTransaction>();
        StopSpinner();
        batch.RemoveAll(t => !t.ValidToExecute);
        _queue.InsertRange(0, batch);
        _queueTime = 0f;
        _retry = true;
    }

    private void StopSpinner()
    {
        if (_spinner)
        {
            _spinner = false;
            LoadingIndicator.StopIndicator(false);
        }
    }
}
