/*
 * Kochava stub whose two FireEvent overloads only log under INTEGRATION.
 */
using UnityEngine;
using System;
using System.Collections;
using Cytera.Core;

namespace Cytera.Core
{
    public class NullKochavaService : IKochavaService
    {
        public NullKochavaService()
        {
        }

		public void FireEvent(String eventName, String eventData)
		{
			// Only the event name is logged; eventData is dropped.
			GameLog.Log("NullKochavaService::FireEvent - " + eventName, "INTEGRATION");
		}

		public void FireEvent(Hashtable properties)
		{
			// The contents of the properties table are not logged.
			GameLog.Log("NullKochavaService::FireEvent", "INTEGRATION");
		}
    }
}
