/*
 * On start, hides the loading screen and creates the start screen prefab under this object's
 * parent, beside this object.
 */
using UnityEngine;

public class SplashScreen : InitDependentMonoBehavior
{
	public GameObject startScreenPrefab;
	public LoadingScreenAnimator loadingScreen;

	protected override void DoStart()
	{
		loadingScreen.gameObject.SetActive(false);

		GameObject obj = Instantiate(startScreenPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.SetParentWithoutTransforming(this.transform.parent);
	}
}
