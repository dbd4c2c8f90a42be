/*
 * Adds a tabbed button widget to the generic constructed dialog.
 */
using UnityEngine;

public class TabbedButtonConstructedComponent : GenericConstructedComponent
{
	public TabbedButtonWidgetAdapter tabbedButtonWidget;
}
