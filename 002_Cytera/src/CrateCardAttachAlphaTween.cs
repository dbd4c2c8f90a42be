/*
 * Fades reward card labels in. On Start it finds the frame's new label, plus the name label when
 * the card is a parts card. It hides each one and attaches a disabled alpha tween from 0 to 1.
 * StartTweens switches those tweens on, either at once when autoStart is set or later from another
 * caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrateCardAttachAlphaTween : MonoBehaviour
{
	public bool autoStart = false;
	public List<TweenAlpha> alphas = new List<TweenAlpha>();
	/// <summary>
	/// Delay and duration are copied into the tweens during Start, so later edits do not reach
	/// tweens that are already attached.
	/// </summary>
	public float delaySecs = 2;
	public float tweenSecs = 1;
	private void Start()
	{
		BaseRewardFrame baseFrame = gameObject.GetComponent<BaseRewardFrame>();
		if (baseFrame != null)
		{
			AttachTweenAlpha(baseFrame.NewLabel);
			if (baseFrame.cardDisplayController is PartsController)
			{
				AttachTweenAlpha(((PartsController)baseFrame.cardDisplayController).nameLabel);
			}
		}

		if (autoStart)
		{
			StartTweens();
		}
	}

	private void AttachTweenAlpha(UILabel label)
	{
		if (!label)
		{
			return;
		}

		label.alpha = 0;
		TweenAlpha alpha = label.gameObject.AddComponent<TweenAlpha>();
		alphas.Add(alpha);
		alpha.from = 0;
		alpha.to = 1;
		alpha.duration = tweenSecs;
		alpha.delay = delaySecs;
		// Left disabled so no label fades until StartTweens runs.
		alpha.enabled = false;
	}

	public void StartTweens()
	{
		for (int i = 0; i < alphas.Count; i++)
		{
			TweenAlpha alpha = alphas[i];
			// Skips tweens whose objects were destroyed after being attached.
			if (!alpha)
			{
				continue;
			}

			alpha.enabled = true;
		}
	}
}
