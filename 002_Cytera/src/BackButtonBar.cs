/*
 * Keeps a static handle to the back-button bar and toggles its background; a value set before the
 * bar wakes is cached and applied in DoStart.
 */
using UnityEngine;

public class BackButtonBar : InitDependentMonoBehavior
{
	public GameObject Background;

	private static BackButtonBar _instance = null;
	public static BackButtonBar Instance { get { return _instance; } }

    protected override void DoAwake()
	{
		_instance = this;
	}

	private static bool _hasCache;
	private static bool _cachedValue;

	protected override void DoStart()
	{
		if(_hasCache)
		{
			SetActiveBackground(_cachedValue);
		}
	}

	public static void SetActiveBackground(bool active)
	{
		if(_instance != null)
		{
			_hasCache = false; // Invalidate Cache
			_instance.Background.SetActive(active);
		}
		else
		{
			// Only the latest value is kept until an instance exists.
			_hasCache = true;
			_cachedValue = active;
		}
	}
}
