/*
 * Tweens an integer shown in a child UILabel from one value to another through the NGUI tweener.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Counter")]
public class TweenCounter : UITweener
{
	public int from = 0;
	public int to = 0;

	public UILabel label;

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Rounded so the label always shows an integer; from 0 to 100 at factor 0.25 gives 25, and
		// at factor 1 gives exactly to.
		label.text = (from + Mathf.RoundToInt((to - from) * factor)).ToString();
	}
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenCounter Begin (GameObject go, float duration, int from, int to)
	{
		TweenCounter comp = UITweener.Begin<TweenCounter>(go, duration);
		comp.from = from;
		comp.to = to;

		comp.label = go.GetComponentInChildren<UILabel>();
		if (comp.label == null)
		{
			// Begin needs a UILabel on the object or a child and throws when none is found.
			throw new System.ApplicationException("[TweenCounter] GameObject does not contain a UILabel");
		}
		
		// A zero or negative duration jumps straight to the end value and switches the tween off.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
