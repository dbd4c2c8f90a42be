/*
 * Holds a skip button's widget source, panel and alpha tween.
 */
using UnityEngine;

public class SkipButtonPanel : MonoBehaviour 
{
	public ButtonWidgetSource _ButtonWidgetSource;
	public UIPanel _Panel;
	public TweenAlpha _TweenAlpha;
}
