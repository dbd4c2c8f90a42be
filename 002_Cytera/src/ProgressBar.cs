using UnityEngine;
using System;

/// <summary>
/// A simple progress bar that moves a slider (sprite) over a frame
/// </summary>
public class ProgressBar : MonoBehaviour {

    /// <summary>
    /// Animates an object tweenslider over a course of time, and sets callback methods.
    /// </summary>
    /// <param name="maxVal">The most this animation can do for a max value.</param>
    /// <param name="start">The start percentage of the bar, 0-1</param>
    /// <param name="end">The end percentage of the bar, 0-1</param>
    /// <param name="onComplete">Method called when the animation is complete</param>
    /// <param name="withAnimation">Flag which will turn on the animations of its parent object (something with an Animation).</param>
    public void UpdateProgressBar( 
		float maxVal, 
		float start, 
		float end, 
        EventDelegate.Callback onComplete = null, 
        bool withAnimation = false
    ) {
		
		// If we need an animation, check to see that the object even has an animation
		if( base.transform.parent.animation != null && withAnimation )
        {
			base.transform.parent.animation.Play();
		}
		
		// With no TweenSlider the bar jumps to the end value on a radial sprite; any other sprite
		// type is left untouched.
		TweenSlider s = base.GetComponent<TweenSlider>();
		
		// Sprite-filled progress bar
		if(s == null)
		{
			UISprite sprite = base.GetComponent<UISprite>();
			
			// Radial Fills
			if(sprite.type == UISprite.Type.Filled && sprite.fillDirection == UISprite.FillDirection.Radial360)
				sprite.fillAmount = end/maxVal;
		}
		// Sliding progress bar
		else
		{
			s.duration = 0.6f;
            // Example: maxVal 200, start 50, end 150 tweens from 0.25 to 0.75 over 0.6 seconds.
            s.from = start / maxVal;
            s.to = end / maxVal;
			// The true flag makes onComplete a one-shot, removed after it fires.
			EventDelegate.Add( s.onFinished, onComplete, true);
			s.ResetToBeginning();

            //Don't need to play the tween if the start and end are the same.
			s.Play( !Mathf.Approximately(end, start) );
		}
	}
}
