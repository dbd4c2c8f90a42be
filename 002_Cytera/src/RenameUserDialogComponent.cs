/*
 * Holds references for a rename dialog: cancel and accept buttons, a title, a name input field,
 * and labels for the error message, name, caption and restriction.
 */
using UnityEngine;

public class RenameUserDialogComponent : BaseStandardDialogComponent
{
	public CancelButtonWidgetAdapter CancelButtonWidget;
	public ButtonWidgetAdapter AcceptButtonWidget;
	public TitleWidgetAdapter TitleWidget;
	public UIInput NameInput;
	
	public UILabel ErrorMessageLabel;
	public UILabel NameLabel;
	public UILabel CaptionLabel;
	public UILabel RestrictionLabel;
	
}
