using System.Collections.Generic;
using Cytera.Core;
using SimpleJSON;

namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Sends queued transactions as one batch {retry, actions:[{action, aid, data}]}. The reply's
    /// "actions" hold one result per aid, handed to that transaction; the whole reply (status,
    /// messages, settings) then goes to every batch listener. A HTTP_STATUS_VALIDATION_FAILED reply
    /// names the failing aid and its error.
    /// </summary>
    public class CommandProcessTransactionBatch : INetworkCommand
    {
        private List<IPlayerTransaction> _transactions;
        private List<ITransactionBatchListener> _listeners;

        public CommandProcessTransactionBatch(List<IPlayerTransaction> trans, bool retry, List<ITransactionBatchListener> listeners, PersistenceCallback onSuccess, FailureCallback onError)
        {
            _transactions = trans;
            _listeners = listeners;
            OnSuccess = onSuccess;
            OnError = onError;

            _signed = Configure.GetBool("SIGN_REQUESTS", false);
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_BATCHED);
            _params["uid"] = NetworkUtils.Instance.UserId;
            List<object> actions = new List<object>();
            foreach (IPlayerTransaction transaction in trans)
            {
                actions.Add(transaction.GetJson());
            }
            _json["retry"] = retry;
            _json["actions"] = actions;
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            JSONNode json = ParseResponse(request);
            foreach (IPlayerTransaction transaction in _transactions)
            {
                // A transaction the server sent no result for gets an empty one.
                JSONNode result = new JSONClass();
                foreach (JSONNode action in json["actions"].AsArray)
                {
                    if (action["aid"].AsInt == transaction.ActionId)
                    {
                        result = action;
                    }
                }
                transaction.ProcessServerResponse(result);
            }
            // The batch leaves the queue first: the status reflects it, so only later transactions
            // keep a listener (CurrencyManager) from taking the server's values.
            CallSuccess();
            // By index, so a listener registered or removed meanwhile does not break the loop.
            for (int i = 0; i < _listeners.Count; i++)
            {
                _listeners[i].ProcessCommandData(json);
            }
        }

        /// <summary>
        /// A validation failure is first offered to the transaction it names; one that invalidates
        /// itself lets the batch fail as usual, anything else cannot be resolved by resending.
        /// </summary>
        protected override void HandleError(HTTPRequest request)
        {
            if (request.StatusCode == NetworkConstants.HTTP_STATUS_VALIDATION_FAILED)
            {
                JSONNode json = JSON.Parse(request.wwwInstance.text);
                string error = (string)json["error"];
                IPlayerTransaction failed = _transactions.Find(t => t.ActionId == json["aid"].AsInt);
                if (failed == null || !failed.DoProcessValidationError(request.StatusCode, error))
                {
                    GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent(error, "[CommandProcessTransactionBatch] Validation failed: " + error));
                    return;
                }
            }
            base.HandleError(request);
        }
    }
}
