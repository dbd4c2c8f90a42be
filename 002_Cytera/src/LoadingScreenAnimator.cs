/*
 * Drives a loading screen from the progress reported by the game manager's init manager. Awake
 * builds a pool of hidden tick objects spaced around a circle. Every tickUpdateSecs, Update polls
 * the progress fraction and stretches the bar foreground along x toward it, advancing by at most
 * maximumProgressUpdate per step. The bar background is hidden whenever no manager is available.
 */
using System.Collections.Generic;

using UnityEngine;

public class LoadingScreenAnimator : MonoBehaviour
{
	#region Private consts 

	private const float _PercetnageScaleMultiplier = 1.3f; // because only 75% of the progress is loaded content, other is boot stuff

	#endregion

	#region Public fields 

	public GameObject loadingTick; // The game object for tick that animate.
	public GameObject percentageTick;

	public GameObject loadingBarContainer;
	public GameObject percentageBarContainer;

	public GameObject loadingBarForeground;
	public GameObject loadingBarBackground;

	// Constant settings
	public float angleBetweenTicks = 12.0f; // angle between ticks, in degrees
	public float ticksMinAngle = -80.0f; // min angle for the first lighted tick

	public float tickUpdateSecs = 0.05f; // update interval, secs
	public float maximumProgressUpdate = 0.1f; // largest bar advance per update

	#endregion

	#region Private fields 

	/// <summary>
	/// Filled once in Awake in order of increasing angle, so list index follows tick position
	/// around the circle.
	/// </summary>
	private readonly List<GameObject> _PercentageTicks = new List<GameObject>();

	private float _LastUpdate;
	private int _LastProgress;

	/// <summary>
	/// Latest fraction reported by the manager; _currentProgress is the shown value that catches up
	/// to it in limited steps.
	/// </summary>
	private float _maximumProgress;
	private float _currentProgress;

	#endregion

	#region Private methods

	private void Awake()
	{
		// Builds the pool before the first Update so the ticks exist before any progress is mapped
		// onto them.
		GeneratePool(percentageTick, _PercentageTicks, percentageBarContainer);
		_LastProgress = 0;

		_maximumProgress = 0.0f;
		_currentProgress = 0.0f;
	}

	/// <summary>
	/// Generates the pool of the ticks, nessesary for loading screen animation.
	/// </summary>
	private void GeneratePool(GameObject template, List<GameObject> storeList, GameObject container, float maxAngle = 360.0f, bool fade = false)
	{
		var currAngle = ticksMinAngle;
		// With the defaults (min -80, 360 degrees, 12-degree step) the loop makes ticks at -80
		// through 268, which is 30 ticks.
		var maxAngleLocal = ticksMinAngle + maxAngle;
		var color = template.renderer.material.GetColor("_TintColor");

		while (currAngle < maxAngleLocal)
		{
			var tickGo = Instantiate(template) as GameObject;
			tickGo.transform.SetParentWithoutTransforming(template.transform.parent);
			tickGo.transform.localEulerAngles = new Vector3(0, 180, currAngle); // quaternion is tricky to implement without weird tricks (imho)
			tickGo.SetActive(false);

			storeList.Add(tickGo);
			// The suffix is taken after Add, so the first tick is named with _01.
			tickGo.name = string.Format("{0}_{1:D2}", template.name, storeList.Count);

			tickGo.transform.parent = container.transform;

            if (fade)
            {
                // Alpha ramps from 0 at the first tick to (maxAngle - step) / maxAngle at the
                // last.
                color.a = (currAngle - ticksMinAngle) / maxAngle;
                tickGo.renderer.material.SetColor("_TintColor", color);
            }

			currAngle += angleBetweenTicks;
		}
	}

	/// <summary>
	/// Updates the percentage bar of the loading screen at the configured interval.
	/// </summary>
	private void Update()
	{
		if (Time.time - _LastUpdate >= tickUpdateSecs)
		{
			_LastUpdate = Time.time;
			UpdatePercentageBar();
		}
	}

	private void UpdatePercentageBar()
	{
		var manager = GameManager.Instance != null ? GameManager.Instance.InitManager() : null;

		if (manager != null)
		{
			if (!loadingBarBackground.gameObject.activeInHierarchy)
			{
				loadingBarBackground.gameObject.SetActive(true);
			}

			// Casting to float makes the division fractional, e.g. 30 of 120 gives 0.25.
			_maximumProgress = ((float) manager.CurrentProgress() / manager.MaxProgress());

			// For example, shown 0.2 with target 0.5 steps to 0.3. A target of 0.25, or any
			// smaller value, is taken directly.
			if (_maximumProgress > _currentProgress + maximumProgressUpdate)
			{
				_currentProgress = _currentProgress + maximumProgressUpdate;
			}
			else
			{
				_currentProgress = _maximumProgress;
			}

			loadingBarForeground.transform.localScale = new Vector3(_currentProgress, 1, 1);
		}
		else
		{
			if (loadingBarBackground.gameObject.activeInHierarchy)
			{
				loadingBarBackground.gameObject.SetActive(false);
			}
		}
	}

	private void UpdatePercentageTicks()
	{
		var manager = GameManager.Instance.InitManager();

		if (manager != null)
		{
			var newProgress = ((float) manager.CurrentProgress() / manager.MaxProgress());
			SetActiveInRange(_PercentageTicks, _LastProgress, newProgress, true);
		}
	}

	private static void SetActiveInRange(List<GameObject> targetList, float from, float to, bool state)
	{
		// The multiplier 1.3 lets progress reach the last tick early. With 30 ticks, 0.5 becomes
		// 0.65, giving index 19. Values of about 0.77 or more clamp to every tick.
		var fromLocal = (int) (targetList.Count * Mathf.Clamp(from * _PercetnageScaleMultiplier, 0.0f, 1.0f));
		var toLocal = (int) (targetList.Count * Mathf.Clamp(to * _PercetnageScaleMultiplier, 0.0f, 1.0f));

		for (var i = fromLocal; i < toLocal; ++i)
		{
			targetList[i].SetActive(state);
		}
	}

	private void UpdateTicks()
	{
		// Each call turns the container by one tick spacing around the negative z axis.
		loadingBarContainer.transform.eulerAngles += Vector3.back * angleBetweenTicks;
	}

	#endregion
}
