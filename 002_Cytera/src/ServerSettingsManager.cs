/*
 * Applies server-sent integer settings to Configure when a batch's settings hash differs from the
 * last one seen, copying only whitelisted keys and only values that changed.
 */
using System;
using UnityEngine;
using SimpleJSON;
using Cytera.Core;

	public class ServerSettingsManager : ITransactionBatchListener
	{
		private string _lastHash = "foo";

		public ServerSettingsManager()
		{
		}

		public void ProcessCommandData(JSONNode data)
		{
			// settings unchanged, return early
			string hash = (string)data["settings"]["hash"];
			// A missing hash never matches, so the whitelist is reread on every batch.
			if (hash != null && hash.CompareTo(_lastHash) == 0)
			{
				return;
			}
			_lastHash = hash;

			GameLog.Log("[ServerSettings] Settings changed. Reading new settings.", "SYSTEM");

			for (int i = 0; i < ConfigConstants.SETTINGS_WHITELIST.Length; i++)
			{
				string key = ConfigConstants.SETTINGS_WHITELIST[i];
				if (data["settings"][key] != null)
				{
					int value = data["settings"][key].AsInt;
					// A key missing locally compares as -1.
					if (value != Configure.GetInt(key, -1))
					{
						GameLog.Log(String.Format("[ServerSettings] Changing {0}, old value = {1}, new value = {2}", key, Configure.GetInt(key, -1), value), "SYSTEM");
						Configure.Set(key, value);
					}
				}
			}
		}
	}
