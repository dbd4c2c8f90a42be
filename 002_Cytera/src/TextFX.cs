/*
 * Turns the TweenAlpha on this object on or off, and when AnimationEnded is called it destroys the
 * parent GameObject, not this one, after 0.1 seconds.
 */
using UnityEngine;

/// <summary>
/// Your basic MonoBehaviour. NOT networked!
/// </summary>
public class TextFX : MonoBehaviour
{
	void StartAlphaTween()
	{
		TweenAlpha tween = GetComponent<TweenAlpha>();
		Assert.Test(tween != null, "Did not get alpha tween component!");
		tween.enabled = true;
		tween.Play();
	}
	
	void EndAlphaTween()
	{
		TweenAlpha tween = GetComponent<TweenAlpha>();
		Assert.Test(tween != null, "Did not get alpha tween component!");
		tween.enabled = false;
	}
	
	public void AnimationEnded()
	{
		Destroy(transform.parent.gameObject, 0.1f);
	}
}
