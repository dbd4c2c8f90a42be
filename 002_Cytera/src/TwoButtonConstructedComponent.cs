/*
 * Adds right and left buttons to the generic constructed dialog.
 */
using UnityEngine;

public class TwoButtonConstructedComponent : GenericConstructedComponent
{
    public ButtonWidgetAdapter RightButtonWidget;
    public ButtonWidgetAdapter LeftButtonWidget;
}
