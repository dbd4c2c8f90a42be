using UnityEngine;
using System.Collections;
using Cytera.Core;

public class ConnectionManager : MonoBehaviour
{
	/// <summary>
	/// While the link is down, FixedUpdate retries every 2 seconds; while it is up and polling is
	/// on, it retries every 30 seconds.
	/// </summary>
	private const float UPDATE_CHECK_INTERVAL = 2.0f;
	private const float POLL_CHECK_INTERVAL = 30f;

	private bool _testingConnection = false;
	private float _updateTime;
	private PersistenceCallback _onSuccess = null;

	private bool _polling = false;
	private float _pollTime = 0f;

	// toggle this to test connection dialogs
	private bool _available = true;

	// use a cacheBust to be sure we get a hit for the reachability test file
	private static long cacheBust = GameConstants.RANDOM.Next();

	// Use this for initialization
	void Start()
	{
		// hook in reachability test whenever a scene change occurs
		GameManager.EventManager.AddListener<AfterSceneChangeEvent>(HandleAfterSceneChange);
	}

	void OnDestroy()
	{
		GameManager.DetachListener<AfterSceneChangeEvent>(HandleAfterSceneChange);
	}

	/// <summary>
	/// Runs after every scene change. When the link was down, it clears the flag first, so a failed
	/// retest has to raise the no-connection dialog again.
	/// </summary>
	private bool HandleAfterSceneChange(AfterSceneChangeEvent evt)
	{
		
		if (!_available)
		{
			_available = true;
			TestConnection();
		}
		
		return false;
	}
	
	public void StartPolling()
	{
		_polling = true;
		_pollTime = 0f;
	}

	public void PausePolling()
	{
		_polling = false;
		_pollTime = 0f;
	}

	public bool IsAvailable
	{
		get {
			return _available;
		}
	}

	public void Reset() {
		_onSuccess = null;
		_available = true;
		_testingConnection = false;
		_updateTime = 0f;
		PausePolling();
	}

	/// <summary>
	/// Callbacks stack up until one attempt succeeds. With neither force nor either config flag
	/// set, no request is made and the pending callbacks run at once.
	/// </summary>
	public void TestConnection(PersistenceCallback onSuccess = null, bool force = false)
	{
		if (onSuccess != null) {
			// Delegates are combined, so two calls made before a success both run once.
			_onSuccess += onSuccess;
		}

		if (force || Configure.GetBool("NETWORK_MODE", false) || Configure.GetBool("FORCE_CONNECTION_TEST", false)) {
			TryConnect();
		} else {
			// if we're offline, just skip all this
			ConnectionAvailable();
		}
	}

	private void ConnectionUnavailable()
	{
		// The dialog is forced only when the state moves from available to unavailable, so
		// repeated failures never stack dialogs.
		if (_available) {
			_available = false;
			GameManager.DialogManager.ForceDialog<NoConnectionDialog>();
		}
	}
	private void ConnectionAvailable()
	{
		_available = true;
		// Clearing after the call drops any callback added while it runs, and an exception thrown
		// here keeps the whole queue.
		if (_onSuccess != null) {
			_onSuccess();
			_onSuccess = null;
		}
	}

	private void TryConnect() {
		// A request already in flight absorbs this call. Its result still flushes every queued
		// callback.
		if (!_testingConnection) {
			_testingConnection = true;
			StartCoroutine(TryConnectRoutine());
		}
	}

	private IEnumerator TryConnectRoutine() {
		_testingConnection = true;

		// using WWW instead of UnityWebRequest, because the latter has a timeout of 30 seconds - which is way to long
		string url = Configure.GetString("CONNECTION_TEST_ADDRESS") + "?" + (cacheBust++);
		WWW www = new WWW(url);
		yield return www;
		_testingConnection = false;
		// Any error string, including a timeout, counts as offline.
		bool connected = www.error == null;
		www.Dispose();

		if (connected) {
			ConnectionAvailable();
		} else {
			ConnectionUnavailable();
		}
	}

	private void FixedUpdate() {
		if (!_available) {
			_updateTime += Time.deltaTime;
			if (_updateTime > UPDATE_CHECK_INTERVAL) {
				_updateTime = 0;
				TryConnect();
			}
		} else {
			// No poll time builds up while a request is in flight.
			if (_polling && !_testingConnection) {
				_pollTime += Time.deltaTime;
				if (_pollTime > POLL_CHECK_INTERVAL) {
					_pollTime = 0f;
					TryConnect();
				}
			}
		}
	}

}
