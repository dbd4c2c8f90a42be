/*
 * Collects client log entries, tags each with device, build, locale and user context, and sends
 * them to the persistence service in batches. A StandardReportingObject fixes its timestamp when
 * it is created but builds its message only when ProcessMessage runs. ReportingManager queues
 * entries through LogToServer, and FixedUpdate flushes them through SendReports once it is
 * activated and the configured wait or size limit is passed. It also maps client error events to
 * error dialogs and logs each error locally and to the server.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;
using UnityEngine;

	public class StandardReportingObject : BaseReportingObject
	{
		private string[] _keyValuePairs;

		/// <summary>
		/// Negative while the timestamp is pending: it holds minus the milliseconds since startup
		/// at creation, and is reset to 0 once ProcessMessage resolves it.
		/// </summary>
		private long _timestampOffset = 0;

		public StandardReportingObject(ServerLogLevel level, string[] kvp, long ts = 0)
		{
			Level = level;
			_keyValuePairs = kvp;
			// Precedence is an explicit positive ts, then server time if it is known, otherwise
			// the local offset is kept for later.
			if (ts > 0)
			{
				Timestamp = ts;
			}
			else if (NetworkUtils.Instance.ServerTimeActive)
			{
				Timestamp = NetworkUtils.Instance.ServerTime;
			}
			else
			{
				_timestampOffset = -Mathf.FloorToInt(1000 * Time.realtimeSinceStartup);
			}
		}

		public override void ProcessMessage()
		{
			// Resolves at most once, because the offset is then 0; without server time the
			// timestamp is left as it is.
			if (_timestampOffset < 0 && NetworkUtils.Instance.ServerTimeActive)
			{
				Timestamp = NetworkUtils.Instance.ServerTime - _timestampOffset;
				_timestampOffset = 0;
			}

			IPlatformService platformService = ServiceLocator.GetService<IPlatformService>();
			var sb = new System.Text.StringBuilder();
			sb.AppendFormat("platform=\"{0}\"", DeviceProfileManager.GetDeviceType());
			sb.AppendFormat(", client=\"{0}\"", platformService.GetVersion());
			sb.AppendFormat(", build=\"{0}\"", platformService.GetBuildVersion());
			sb.AppendFormat(", world=\"{0}\"", NetworkUtils.Instance.WorldVersion);
			sb.AppendFormat(", language=\"{0}\"", LocaleData.GetLocaleString());
			sb.AppendFormat(", country=\"{0}\"", platformService.GetRegion());
			sb.AppendFormat(", locale=\"{0}\"", platformService.GetLocale());
			sb.AppendFormat(", quality=\"{0}\"", DeviceProfileManager.CurrentQualityLevel.ToString());
			sb.AppendFormat(", tfps=\"{0}\"", DeviceProfileManager.CurrentTargetFPS.ToString());
			sb.AppendFormat(", uid=\"{0}\"", NetworkUtils.Instance.UserId);
			// Reads two elements per pass, since i also advances in the body, so an odd trailing
			// element is dropped: {"a","1","b"} adds only ", a=1". Commas become underscores to
			// keep the separators unambiguous, and nulls print as "null".
			for (int i = 0; i + 1 < _keyValuePairs.Length; ++i)
			{
				string key = _keyValuePairs[i++];
				string value = _keyValuePairs[i];
				sb.AppendFormat(", {0}={1}", key != null ? key.Replace(',', '_') : "null", value != null ? value.Replace(',', '_') : "null");
			}
			Message = sb.ToString();
			GameLog.Log(AsString(), "SYSTEM");
		}
	}

	public class ReportingManager : MonoBehaviour
	{
		private List<BaseReportingObject> _reportQueue = new List<BaseReportingObject>();

		private float _updateTime = 0f;

		private float _queueWait = 0f;

		private readonly float UPDATE_CHECK_INTERVAL = 0.5f;

		private bool _activated = false;

		private int _samplingMark;

		public ReportingManager()
		{
		}

		private void Awake()
		{
			// Sampling mark; with Next returning 0..99999 it lies in 1..100000.
			_samplingMark = GameConstants.RANDOM.Next(100000) + 1;
		}

		private void Start()
		{
			GameManager.EventManager.AddListener<ForceClientUpdateError>(HandleClientError, EventManager.Priority.DEFAULT);
			GameManager.EventManager.AddListener<ServerOnFireError>(HandleClientError, EventManager.Priority.DEFAULT);
			GameManager.EventManager.AddListener<UnsupportedClientVersionError>(HandleClientError, EventManager.Priority.DEFAULT);
			GameManager.EventManager.AddListener<ResetToMainErrorEvent>(HandleClientError, EventManager.Priority.DEFAULT);
			GameManager.EventManager.AddListener<UnrecoverableErrorEvent>(HandleClientError, EventManager.Priority.DEFAULT);
			GameManager.EventManager.AddListener<MultipleDevicesError>(HandleClientError, EventManager.Priority.DEFAULT);
			GameManager.EventManager.AddListener<ForceWorldUpdateError>(HandleClientError, EventManager.Priority.DEFAULT);
		}

		public void Activate()
		{
			_activated = true;
		}

		public void Pause()
		{
			_activated = false;
		}

		public bool ShouldReport(string reportTypeKey)
		{
			// A configured 5000 passes marks up to 5000, about 5% of instances; a missing key
			// gives -1, so nothing passes.
			return _samplingMark <= Configure.GetInt(reportTypeKey, -1);
		}

		private bool HandleClientError(AbstractClientErrorEvent evt)
		{
			// ForceClientUpdateError and ForceWorldUpdateError, also subscribed in Start, reach
			// the final branch and get the system dialog.
			if (evt is UnrecoverableErrorEvent)
			{
				HandleIncomingError<SystemErrorDialog>(evt);
			}
			else if (evt is MultipleDevicesError)
			{
				HandleIncomingError<MultipleDeviceDialog>(evt);
			}
			else if (evt is ResetToMainErrorEvent)
			{
				HandleIncomingError<ResetToMainErrorDialog>(evt);
			}
			else if (evt is UnsupportedClientVersionError)
			{
				HandleIncomingError<UnsupportedClientVersionDialog>(evt);
			}
			else if (evt is ServerOnFireError)
			{
				NetworkUtils.Instance.ClearServerCookie();
				HandleIncomingError<SystemErrorDialog>(evt);
			}
			else
			{
				HandleIncomingError<SystemErrorDialog>(evt);
			}

			return false;
		}

		private void HandleIncomingError<T>(AbstractClientErrorEvent evt)
				where T : BaseGameDialog, IErrorDialog
		{
			// The detailed text is always logged, but the dialog shows it only when
			// DEBUG_VERBOSE_ERRORS is set; otherwise the dialog shows the human-readable text.
			LogError(evt.detailedError);

			if (BattleManager.Instance != null)
				BattleManager.Instance.LoadingScreenNode.SetActive(false);

			T dialog = GameManager.DialogManager.ForceDialog<T>();
			if (Configure.GetBool("DEBUG_VERBOSE_ERRORS", false))
				dialog.SetError(evt.detailedError);
			else
				dialog.SetError(evt.humanError);
		}

		public void LogError(string error)
		{
			GameLog.LogError(error);
			LogToServer(ServerLogLevel.ERROR, "ClientError", "\"" + error + "\"");
		}

		public void CheckSendLogToServer(string reportTypeKey, ServerLogLevel level, params string[] keyValuePairs)
		{
			if (ShouldReport(reportTypeKey))
				LogToServer(level, keyValuePairs);
		}

		public void LogToServer(ServerLogLevel level, params string[] keyValuePairs)
		{
			// Only queues the entry; Pause stops automatic flushing, not queuing.
			StandardReportingObject entry = new StandardReportingObject(level, keyValuePairs);
			_reportQueue.Add(entry);
		}

		// Report Queue Settings
		private float MaxQueueWait
		{
			get { return Configure.GetFloat("LOGGING_MAX_QUEUE_WAIT", -1f); }
		}

		private int MaxQueueSize
		{
			get { return Configure.GetInt("LOGGING_MAX_QUEUE_SIZE", -1); }
		}

		public void SendReports(bool testConnection = true)
		{
			if (_reportQueue.Any())
			{
				// Copied and then cleared, so entries logged during the send start a fresh queue.
				List<BaseReportingObject> data = _reportQueue.ToList();
				_reportQueue.Clear();
				ServiceLocator.GetService<IPersistenceService>().SendClientLogging(data, testConnection);
				_queueWait = 0f;
			}
		}

		private void FixedUpdate()
		{
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so checks run about every half
			// second.
			_updateTime += Time.deltaTime;
			if (_updateTime > UPDATE_CHECK_INTERVAL)
			{
				if (_activated && _reportQueue.Any())
				{
					_queueWait += _updateTime;
					// _queueWait grows only while activated with pending entries. A missing config
					// key gives -1, which makes either test true at the next check.
					if (_queueWait > MaxQueueWait || _reportQueue.Count > MaxQueueSize)
						SendReports();
				}

				_updateTime = 0f;
			}
		}
	}
