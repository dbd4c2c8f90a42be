/*
 * Holds the sprite that marks this object as selected.
 */
using UnityEngine;

public class Selectable : MonoBehaviour 
{
	public UISprite selectionIndicator;
}
