/*
 * Adds an image texture to the single-button dialog.
 */
using UnityEngine;

public class SingleButtonWithImageConstructedComponent : SingleButtonConstructedComponent
{
	public UITexture Image;
}
