/*
 * Adds an image texture to the two-button dialog.
 */
using UnityEngine;

public class TwoButtonWithImageConstructedComponent : TwoButtonConstructedComponent
{
	public UITexture Image;
}
