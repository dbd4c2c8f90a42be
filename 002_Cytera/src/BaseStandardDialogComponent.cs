/*
 * Base for standard dialogs: main panel, modal background, and the tweens used to bring the dialog
 * in and out.
 */
using UnityEngine;

public class BaseStandardDialogComponent : MonoBehaviour
{
	public UIPanel MainPanel;
    public GameObject ModalBackground;

	public AbstractStandardTween tweenIn;
	public AbstractStandardTween tweenOut;
}
