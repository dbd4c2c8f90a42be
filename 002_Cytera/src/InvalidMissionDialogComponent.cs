/*
 * Holds references for a dialog made of a background, a title, two buttons, and body and
 * disclaimer labels. It has no behaviour of its own.
 */
using UnityEngine;

public class InvalidMissionDialogComponent : BaseStandardDialogComponent
{
    public BackgroundWidgetAdapter BackgroundWidget;
    public TitleWidgetAdapter TitleWidget;
    public ButtonWidgetAdapter LeftButtonWidget;
    public ButtonWidgetAdapter RightButtonWidget;

    public UILabel BodyTextLabel;
    public UILabel DisclaimerLabel;
}
