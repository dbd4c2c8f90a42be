/*
 * Adds a close button adapter to the two-button dialog with an image.
 */
using UnityEngine;

public class TwoButtonWithImageConstructedComponentClosable : TwoButtonWithImageConstructedComponent
{
	public CancelButtonWidgetAdapter CloseButtonAdapter;
}
