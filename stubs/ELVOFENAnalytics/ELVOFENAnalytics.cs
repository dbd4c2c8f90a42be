// Stand-in for the in-house analytics library's client: events wait in a queue while the network is off and are written to the log when sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cytera.ELVOFENAnalytics
{
    public class ELVOFENAnalytics
    {
        private static readonly ELVOFENAnalytics _shared = new ELVOFENAnalytics();
        private readonly List<string> _queue = new List<string>();

        public static ELVOFENAnalytics SharedAnalytics
        {
            get { return _shared; }
        }

        public bool CanUseNetwork { get; set; } = true;

        public void LogEvent(string analyticsEvent)
        {
            Send("event " + analyticsEvent);
        }

        public void LogGameAction(Dictionary<string, object> analyticsEvent)
        {
            Send("game_action " + Format(analyticsEvent));
        }

        public void LogMoneyAction(Dictionary<string, object> analyticsEvent)
        {
            Send("money_action " + Format(analyticsEvent));
        }

        public void LogAnalyticsEventWithContext(string analyticsEvent, Dictionary<string, object> context)
        {
            Send("event " + analyticsEvent + " " + Format(context));
        }

        /// <summary>
        /// Sends the queued events; does nothing while the network is off.
        /// </summary>
        public void FlushAnalyticsQueue()
        {
            if (!CanUseNetwork)
            {
                return;
            }
            foreach (string analyticsEvent in _queue)
            {
                Debug.Log("[ELVOFENAnalytics] " + analyticsEvent);
            }
            _queue.Clear();
        }

        private void Send(string analyticsEvent)
        {
            _queue.Add(analyticsEvent);
            FlushAnalyticsQueue();
        }

        private static string Format(Dictionary<string, object> values)
        {
            return values == null ? "{}" : "{" + string.Join(", ", values.Select(pair => pair.Key + ": "
                + (pair.Value is Dictionary<string, object> inner ? Format(inner) : pair.Value))) + "}";
        }
    }
}
