/*
 * Widget references for a standard dialog with a background, two buttons, a cancel button, and
 * card and part text labels.
 */
using UnityEngine;

public class AddMoreSpaceComponent : BaseStandardDialogComponent
{
    public BackgroundWidgetAdapter BackgroundWidget;
    public ButtonWidgetAdapter LeftButtonWidget;
    public ButtonWidgetAdapter RightButtonWidget;
    public CancelButtonWidgetAdapter CancelWidget;
    public UILabel CardText;
    public UILabel PartText;
}
