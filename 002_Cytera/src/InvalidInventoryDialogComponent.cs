/*
 * Widget references for an inventory dialog: title, background, add-space and edit-team buttons,
 * and the count and description labels.
 */
using UnityEngine;

public class InvalidInventoryDialogComponent : BaseStandardDialogComponent
{
    public TitleWidgetAdapter TitleWidget;
    public BackgroundWidgetAdapter BackgroundWidget;
    public ButtonWidgetAdapter AddSpaceButtonWidget;
    public ButtonWidgetAdapter EditTeamButtonWidget;
    public UILabel InventoryCountLabel;
    public UILabel DescriptionLabel;
}
