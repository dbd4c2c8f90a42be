using System.Collections.Generic;
using Cytera.Core;

namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Uploads client log reports to LOGGING_ADDRESS, or to the game server when that is unset.
    /// With testConnection the upload waits for a connection test to pass. A failed upload is only
    /// logged.
    /// </summary>
    public class CommandClientLog : INetworkCommand
    {
        private const string API_CLIENT_LOG = "api/log";

        private bool _testConnection;

        public CommandClientLog(List<BaseReportingObject> reportObjects, bool testConnection)
        {
            _testConnection = testConnection;
            string address = Configure.GetString("LOGGING_ADDRESS", null);
            _url = string.IsNullOrEmpty(address) ? NetworkUtils.Instance.GetFullURL(API_CLIENT_LOG) : address;
            _params["uid"] = NetworkUtils.Instance.UserId;
            List<object> logs = new List<object>();
            foreach (BaseReportingObject report in reportObjects)
            {
                report.ProcessMessage();
                logs.Add(report.AsData());
            }
            _json["logs"] = logs;
            OnError = delegate(string error) { };
        }

        public override void Execute()
        {
            if (_testConnection)
            {
                _testConnection = false;
                GameManager.ConnectionManager.TestConnection(Execute);
                return;
            }
            base.Execute();
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
        }
    }
}
