/*
 * Adds a discrete slider, its value label, and "from" and "to" labels with their serialized
 * strings to the single-button dialog.
 */
using UnityEngine;

public class SingleButtonWithSliderConstructedComponent : SingleButtonConstructedComponent
{
	public DiscreteSlider _Slider;
	public UILabel _SliderValue;
	
	public UILabel _SliderFromLabel;
	public string _SliderFromValue;
	
	public UILabel _SliderToLabel;
	public string _SliderToValue;
}
