/*
 * Adds a single button to the generic constructed dialog.
 */
using UnityEngine;

public class SingleButtonConstructedComponent : GenericConstructedComponent
{
	public ButtonWidgetAdapter SingleButtonWidget;

}
