/*
 * Tweens a UISlider's value from where it currently is to a target value through the NGUI tweener.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Slider")]
public class TweenSlider : UITweener
{
	public float from = 0;
	public float to = 0;
	
	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Linear blend; from 0.2 to 1 at factor 0.5 gives 0.6.
		gameObject.GetComponent<UISlider>().value = from * ( 1f - factor ) + to * factor;
	}
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenSlider Begin (GameObject go, float duration, float sliderVal)
	{
		TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration);
		// Starts from the slider's current value, so a new call picks up smoothly from wherever
		// the slider is.
		comp.from = go.GetComponent<UISlider>().value;
		comp.to = sliderVal;
		
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
