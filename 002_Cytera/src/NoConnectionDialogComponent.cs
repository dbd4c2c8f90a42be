/*
 * Holds the title, background, body text and sub-text references of a dialog.
 */
using UnityEngine;


public class NoConnectionDialogComponent : BaseStandardDialogComponent 
{
    public TitleWidgetAdapter TitleWidget;
    public BackgroundWidgetAdapter BackgroundWidget;
	public UILabel BodyText;	
	public UILabel SubText;	

}
